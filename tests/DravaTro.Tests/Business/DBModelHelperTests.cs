using DravaTro.Tests.SeviceLayer;
using Models.DBModels;
using System.Linq;
using Xunit;

namespace DravaTro.Tests.Business
{
    public class DBModelHelperTests
    {
        [Fact]
        public void Start_check_creates_the_tables_of_the_models()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<BusinessProbe>();
                var tables = probe.CheckModelUpdate();

                Assert.Contains("t_tableupdate_state", tables);
                var models = typeof(t_sale_master_tmp).Assembly.GetTypes()
                    .Where(t => t.Namespace == "Models.DBModels" && t.IsClass && !t.IsNested && !t.IsAbstract).Select(t => t.Name);
                Assert.Empty(models.Except(tables));
                Assert.Contains("tablestatus", probe.Columns("t_sale_master_tmp"));
                Assert.DoesNotContain("Index_sale_master_tmp_saleid", probe.Columns("t_sale_master_tmp"));
                Assert.Contains("Index_sale_master_tmp_saleid", probe.Indexes("t_sale_master_tmp"));
            }
        }

        [Fact]
        public void A_later_start_adds_a_model_column_that_has_a_default()
        {
            using (var folder = new ProgramFolderCopy())
            {
                var probe = folder.Create<BusinessProbe>();
                probe.CheckModelUpdate();
                // t_must_area.isdeled carries DefaultValue(0)
                Assert.Contains("isdeled", probe.ColumnsAfterLaterStart("t_must_area", "isdeled"));
            }
        }
    }
}
