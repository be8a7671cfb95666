/// <summary>
/// An empty subclass of the Prime31 AbstractManager base that adds no members of its own.
/// </summary>
public class AdMobManager : Prime31.AbstractManager
{
}
