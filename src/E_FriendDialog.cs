/// <summary>
/// Three friend dialog kinds with implicit values: Normal 0, Normal2 1, Normal3 2.
/// </summary>
public enum E_FriendDialog
{
    Normal = 0,
    Normal2,
    Normal3,
}
