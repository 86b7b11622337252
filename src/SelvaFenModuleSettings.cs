/*
 * Empty settings type, registered through SettingsType; it holds no fields.
 */
namespace Celeste.Mod.SelvaFen
{
    public class SelvaFenModuleSettings : EverestModuleSettings
    {
    }
}
