// Texture of the shield (EquipShield.res_texture_name); the names come from the art.
public enum ShieldResName
{
}
