/*
 * Holds process-wide lists of lookup data in static properties so view models and converters can
 * share them without passing them around. Each property only wraps a private static field, and
 * nothing here loads, copies, validates or locks the data. Every list is null until some caller
 * assigns it, and readers get the same list instance that others may change. Callers must set a
 * list before reading it, and replacing one through its setter affects all later readers at once.
 */
using System.Collections.Generic;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Helper
{
    public static class CommonDataHelper
    {
        static private List<BillTypeModel> _billTypes;

        static public List<BillTypeModel> BillTypes
        {
            get { return _billTypes; }
            set { _billTypes = value; }
        }

        static private List<BillTemplateModel> _billTemplates;

        static public List<BillTemplateModel> BillTemplates
        {
            get { return _billTemplates; }
            set { _billTemplates = value; }
        }

        static private List<TemplateAndChargeItemModel> _billTempCharges;
        static public List<TemplateAndChargeItemModel> BillTemplateAndCharges
        {
            get { return _billTempCharges; }
            set { _billTempCharges = value; }
        }

        static private List<ChargeTermInfoModel> _termItems;

        static public List<ChargeTermInfoModel> TermItems
        {
            get { return _termItems; }
            set { _termItems = value; }
        }

        static private List<PayTypeVo> _payTypes;

        static public List<PayTypeVo> PayTypes
        {
            get { return _payTypes; }
            set { _payTypes = value; }
        }

        /// <summary>
        /// Holds ChargeTermInfo items, a different type from the ChargeTermInfoModel list in
        /// TermItems, so the two lists are filled separately.
        /// </summary>
        static private List<ChargeTermInfo> _useableTerms;

        static public List<ChargeTermInfo> UseableTerms
        {
            get { return CommonDataHelper._useableTerms; }
            set { CommonDataHelper._useableTerms = value; }
        }

        static private List<AdminclassVo> _adminclass;

        static public List<AdminclassVo> AdminClass
        {
            get { return _adminclass; }
            set { _adminclass = value; }
        }

        static private List<Json_NameBase> _queryTypeList;

        static public List<Json_NameBase> QueryTypeList
        {
            get { return CommonDataHelper._queryTypeList; }
            set { CommonDataHelper._queryTypeList = value; }
        }

        /// <summary>
        /// StudentClass and StudentMajor share the StudentClassAndMajor type but have separate
        /// fields, so assigning one leaves the other untouched.
        /// </summary>
        static private List<StudentClassAndMajor> _studentClass;

        static public List<StudentClassAndMajor> StudentClass
        {
            get { return _studentClass; }
            set { _studentClass = value; }
        }

        static private List<StudentClassAndMajor> _studentMajor;

        static public List<StudentClassAndMajor> StudentMajor
        {
            get { return _studentMajor; }
            set { _studentMajor = value; }
        }

        static private List<UserVo> _clerkList;

        static public List<UserVo> ClerkList
        {
            get { return _clerkList; }
            set { _clerkList = value; }
        }

        /// <summary>
        /// OrgTrees and OrgTreeDims likewise share the TreeInfo type but keep independent lists.
        /// </summary>
        static private List<TreeInfo> _orgTrees;

        static public List<TreeInfo> OrgTrees
        {
            get { return _orgTrees; }
            set { _orgTrees = value; }
        }
        static private List<TreeInfo> _orgTreeDims;

        static public List<TreeInfo> OrgTreeDims
        {
            get { return _orgTreeDims; }
            set { _orgTreeDims = value; }
        }
    }
}
