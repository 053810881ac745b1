/// <summary>
/// Achievement identifiers, an enum that declares no members at all.
/// </summary>
public enum Achivement
{
}
