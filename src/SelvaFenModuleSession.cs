/*
 * Empty session type, registered through SessionType; it holds no fields.
 */
namespace Celeste.Mod.SelvaFen
{
    public class SelvaFenModuleSession : EverestModuleSession
    {
    }
}
