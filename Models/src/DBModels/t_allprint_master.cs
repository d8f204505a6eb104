/*
 * Empty print-master record; everything it stores is inherited from BaseModel.
 */
namespace Models.DBModels
{
    public class t_allprint_master : BaseModel
    {
    }
}
