/*
 * Declares no members of its own; all fields come from BaseModel.
 */
using Model.Attributes;
namespace Models.DBModels
{
    public class t_allprint_detail : BaseModel
    {
    }
}
