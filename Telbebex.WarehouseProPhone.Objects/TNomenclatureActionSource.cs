/*
 * Enumerates sources of nomenclature actions with explicit integer values in three bands: 0 to 4
 * for WPL-prefixed members, 100 to 114 for unprefixed ones, and 200 to 201 for WPPhone-prefixed
 * ones, leaving the gaps between bands unused.
 */
namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// Describes constants (source for the nomenclature actions).
    /// </summary>
    public enum TNomenclatureActionSource
    {
        WPLAdd = 0,
        WPLEdit = 1,
        WPLDelete = 2,
        WPLGenerateBarcodes = 3,
        WPLImportExportDatabases = 4,
        Add = 100,
        Edit = 101,
        Delete = 102,
        GenerateBarcodes = 103,
        ChangeGroup=104,
        AddRecipe=105,
        DeleteRecipe=106,
        ImportNomenclatureAdd=107,
        ImportNomenclatureEdit=108,
        ChangePrices=109,
        InsertGoods=110,
        RevaluationChangePrice=111,
        RevaluationRoundPrice=112,
        ImportExportOperationsAdd=113,
        ImportExportOperationsEdit=114,
        WPPhoneAdd=200,
        WPPhoneEdit = 201
    }
}
