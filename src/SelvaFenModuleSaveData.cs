/*
 * Empty save-data type, registered through SaveDataType; it holds no fields.
 */
namespace Celeste.Mod.SelvaFen
{
    public class SelvaFenModuleSaveData : EverestModuleSaveData
    {
    }
}
