/// <summary>
/// A weapon the player or a bot holds: Shoot fires once, Reload refills the magazine.
/// </summary>
public interface IWeapon
{
    void Shoot();
    void Reload();
}
