/// <summary>
/// Start is 0 and the rest count up, so Die is 3. Keep the order when adding entries.
/// </summary>
public enum E_UnitDialog
{
    Start = 0,       // 시작시
    Attack,            // 공격
    Hited,             // 히트 & 방어
    Die,              // 몬스터 사망
}
