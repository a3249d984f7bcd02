/*
 * Holds a company name and eight GridTable entries, each with an index, tag and name read from a
 * settings table. The constructor sorts the table's rows by their Index text and assigns the first
 * eight, in that order, to WorkName1 through WorkName8. With a null table, or through the
 * parameterless constructor, all eight entries stay null.
 */
using System;
using System.Data;
using System.Linq;

namespace CyriNiaReportClient.Info
{
    public class DispSettingInfo
    {
        private Predicate<object> NullCheck;

        public DispSettingInfo() { }
        public DispSettingInfo(string CompanyName, DataTable gridTable)
        {
            this.CompanyName = CompanyName;


            if (gridTable == null) return;

            NullCheck = data =>
            {
                return string.IsNullOrEmpty((data ?? "").ToString());
            };

            // Index is compared as text, so the values 1, 2 and 10 sort as 1, 10, 2.
            var list = gridTable.AsEnumerable().OrderBy(r => r.Field<string>("Index"));

            // The table needs at least eight rows, or ElementAt throws
            // ArgumentOutOfRangeException; any rows after the eighth are ignored.
            for (int i = 0; i < 8; i++)
            {
                var data = list.ElementAt(i);
                int _Index = 0;
                // A null, DBNull or empty Index becomes 0. Text that is not an integer also gives
                // 0, because TryParse fails and leaves 0.
                int.TryParse(NullCheck(data["Index"]) ? "0" : data["Index"].ToString(), out _Index);
                string _Tag = data.Field<string>("Tag");
                string _Name = data.Field<string>("Name");
                switch (i)
                {
                    case 0:
                        WorkName1 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 1:
                        WorkName2 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 2:
                        WorkName3 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 3:
                        WorkName4 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 4:
                        WorkName5 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 5:
                        WorkName6 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 6:
                        WorkName7 = new GridTable(_Index, _Tag, _Name);
                        break;
                    case 7:
                        WorkName8 = new GridTable(_Index, _Tag, _Name);
                        break;
                    default:
                        break;
                }
            }
        }

        public string CompanyName { get; set; }

        public GridTable WorkName1 { get; set; }
        public GridTable WorkName2 { get; set; }
        public GridTable WorkName3 { get; set; }
        public GridTable WorkName4 { get; set; }
        public GridTable WorkName5 { get; set; }
        public GridTable WorkName6 { get; set; }
        public GridTable WorkName7 { get; set; }
        public GridTable WorkName8 { get; set; }
    }
}
