/// <summary>
/// Values are implicit, so EQUIP = 0, AVATER = 1 and FRIEND = 2. Reordering the members changes
/// those numbers.
/// </summary>
enum E_CollectionMenuType
{
    EQUIP,      //장비
    AVATER,     //의상
    FRIEND,     //친구
}
