/*
 * Pairs an area id with a type id, marked serializable.
 */
using System;

namespace Models.DtoModels
{
    [Serializable()]
    public class t_area_typeunionDto : BaseModel
    {
        public string areaid { get; set; }

        public string typeid { get; set; }
    }

}
