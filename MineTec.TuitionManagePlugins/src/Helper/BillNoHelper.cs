using System;
using System.Collections.Generic;
using System.Linq;

namespace MineTec.TuitionManagePlugins.Helper
{
    public class BillNoHelper
    {
        #region 变量
        /// <summary>
        /// Keyed by templateid + "_" + billnoid. Each entry is an ordered chain of number ranges.
        /// </summary>
        private Dictionary<string, List<BillUnit>> _billNoChains = new Dictionary<string, List<BillUnit>>();
        #endregion
        public void SetBill()
        {

        }
        #region AddFun...
        /// <summary>
        /// Each string in lst must have the form "min-max". Ranges are linked in list order, so
        /// numbers are handed out from the first range onward. Calling again for the same key
        /// replaces the previous chain.
        /// </summary>
        public void SetAllBillNo(string templateid, string billnoid,List<string> lst)
        {
            if (lst == null || lst.Count < 1) return;
            var count = lst.Count-1;
            var slst = new List<BillUnit>();
            foreach (var s in lst)
            {
                slst.Add(new BillUnit(s,billnoid));
            }
            for (var i =0;i<slst.Count;i++)
            {
              var item =  slst[i];
              if (i<count)
              {
                  item.NextBillUnit = slst[i+1];
              }
            }
            var key = templateid + "_" + billnoid;
            if (!_billNoChains.ContainsKey(key))
            {
                _billNoChains.Add(templateid + "_" + billnoid, slst);
            }else
            {
                _billNoChains[key] = slst;
            }
        }

        #endregion

        #region GetFun...
        public List<string> GetBillNo(string templateId, string billnoid, int count)
        {
            var savelst = new List<string>();
            var key = templateId + "_" + billnoid;
            if (_billNoChains.ContainsKey(key))
            {
                // Starts from the first range of the chain; each range goes on after its last Index,
                // so a later call continues where the earlier one stopped.
                savelst = _billNoChains[key].FirstOrDefault().GetBillNo(count);
            }
            return savelst;
        }

        public long GetMaxBillNo(string templateId, string billnoid)
        {
            var key = templateId + "_" + billnoid;
            if (_billNoChains.ContainsKey(key))
            {
                var chain = _billNoChains[key];
                // The last range that has issued a number holds the highest one; before any number
                // is issued this is the first range's Min - 1.
                var unit = chain.LastOrDefault(c => c.Index >= c.Min) ?? chain.First();
                return unit.Index;
            }
            // -1 means no ranges are registered for the key.
            return -1;
        }
        #endregion
    }
    #region class BillUnit
    class BillUnit
    {
        private string _strunit;
        private string _billId;
        public string BillId
        {
            get { return _billId; }
            set { _billId = value; }
        }
        int _padWidth = 3;
        public BillUnit(string sunit, string billid)
        {
            _billId = billid;
            _strunit = sunit;
            var parts = sunit.Split('-').ToList();
            long min, max;
            // Parse failures leave 0. A string without '-' throws on parts[1].
            long.TryParse(parts[0], out min);
            long.TryParse(parts[1], out max);
            Min = min;
            Max = max;
            // The zero-pad width is the length of the min text, e.g. "0010-0099" pads to 4 digits.
            _padWidth = parts[0].Count();
            // Nothing issued yet, so the last number emitted is the one before Min.
            Index = min - 1;
        }
        public string SourceUnit
        {
            get { return _strunit; }
        }
        public long Min { get; set; }
        public long Max { get; set; }
        public long Index { get; set; }
        public BillUnit NextBillUnit { get; set; }
        public bool HasRemaining
        {
            get
            {
                // Index < Max means numbers after Index remain in this range.
                return Index < Max;
            }
        }

        /// <summary>
        /// Returns up to count numbers, continuing into later ranges when needed.
        /// </summary>
        public List<string> GetBillNo(int count)
        {
            var savelst = new List<string>();
            var count2 = count;
            this.FillBillNo(this, count,ref savelst ,ref count2);
            return savelst;
        }

        void FillBillNo(BillUnit uobj, long count, ref List<string> savelst,ref int maxcount)
        {
            if(null == uobj) return;
            // Max - Index is how many numbers this range has left, e.g. 1-10 with 4 issued has 6.
            var last = uobj.Max - uobj.Index;
            var othercount = count - last;

            // Iteration starts after Index, the last number emitted.
            for (var i = uobj.Index + 1; i <= uobj.Max; i++)
            {
                var istr = CombinBillNo(i, uobj._padWidth);
                savelst.Add(istr);
                uobj.Index = i;
                // maxcount is the total requested across all ranges, so stopping is based on the
                // combined list.
                if (savelst.Count >= maxcount)
                {
                    
                    return;
                }
            }
            if (othercount > 0)
            {
                if (null != uobj.NextBillUnit)
                {
                    FillBillNo(uobj.NextBillUnit, othercount, ref  savelst, ref maxcount);
                }else
                {
                    // Thrown when later ranges are needed and none remain. Numbers already added
                    // stay in savelst but are lost with the exception.
                    throw new Exception("票据本不够用了！");
                }
            }
        }

        static string CombinBillNo(long indx, int num)
        {
            return indx.ToString().PadLeft(num, '0');
        }
    }
    #endregion
}
