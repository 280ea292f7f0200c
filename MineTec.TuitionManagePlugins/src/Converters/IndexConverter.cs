/*
 * Assigns stable sequence numbers to keys for display. The first value is the key and the second a
 * CriterionchangeViewModel whose Indexs map holds the numbers handed out so far. The converter
 * both reads that map and adds to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange;

namespace MineTec.TuitionManagePlugins.Converters
{
    public class IndexConverter : IMultiValueConverter
    {

        private Dictionary<string, int> _paras;
        public Dictionary<string, int> Paras
        {
            get { return _paras; }
            set { _paras = value; }
        }
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Fewer than two values gives null, and a second value that is not the view model
            // gives an empty string.
            if (values == null || values.Count() <=1 ) return null;
            var subvalue = string.Empty;
            var vm = values[1] as CriterionchangeViewModel;
            if (vm != null)
            {
                var keys = vm.Indexs.Select(M=>M.Value).OrderByDescending(M=>M).ToList();
          
                
                var subval = vm.Indexs.FirstOrDefault(M => M.Key.Equals(values[0].ToString()));
                // A missing key yields the default pair, whose Key is null, and that marks the key
                // as new.
                if (string.IsNullOrEmpty(subval.Key))
                {
                    //新增index
                    int valindex =0;
                    if (keys.Count > 0)
                    {
                        // A new key takes the highest stored number plus one, so stored 1 and 3
                        // give 4; with no entries, or a highest value of zero or less, numbering
                        // starts at 1.
                        valindex = keys[0] > 0 ? keys[0] + 1 : 1;
                    }
                    else
                    {
                        valindex = 1;
                    }
                    // Storing the number here makes later conversions of the same key return it
                    // instead of a new one.
                    vm.Indexs.Add(values[0].ToString(), valindex);
                    Console.WriteLine(valindex);
                    return valindex.ToString();
                }
                Console.WriteLine(subval.Value.ToString());
                return subval.Value.ToString();
            }
            return subvalue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
