using Models.Common;
using Models.ReportCenterModels.ReportQueryModels;
using Models.ReportModels;
using System;
using Xunit;

namespace DravaTro.Tests.SeviceLayer
{
    /// <summary>The report queries' date range when the login stored a query window with only its start time.</summary>
    public class ReportQueryRangeTests
    {
        public class RangeProbe : MarshalByRefObject
        {
            public string[] Ranges()
            {
                CommonParameter.queryflag = 1;
                CommonParameter.querystarttime = DateTime.Today.AddHours(6);
                CommonParameter.queryendtime = null;
                var report = new BaseReportQueryParameter();
                var criteria = new QueryCriteriaModel();
                return new[] { report.startdate + "-" + report.enddate, criteria.StartTime + "-" + criteria.EndTime };
            }
        }

        [Fact]
        public void Window_with_only_a_start_time_gives_the_whole_of_today()
        {
            using (var folder = new ProgramFolderCopy())
            {
                string today = DateTime.Today + "-" + DateTime.Today.AddDays(1).AddSeconds(-1);
                Assert.Equal(new[] { today, today }, folder.Create<RangeProbe>().Ranges());
            }
        }
    }
}
