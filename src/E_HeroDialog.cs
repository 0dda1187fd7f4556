/// <summary>
/// Five hero dialog kinds with implicit values, ObtainBox 0 through Die 4.
/// </summary>
public enum E_HeroDialog
{
    ObtainBox = 0,   
    Attack,           
    Hited,            
    Normal,          
    Die,              
}
