/*
 * Two plain data holders for a billing request, with no logic of their own. Each pairs a
 * pay-method key, team, template and pay-method name with a list of toll items. KaiPiaoModel12
 * also carries an order id and an order number. KaiPiaoModel22 has the same members without those
 * two. Each property just reads or writes its own private field. Neither class implements change
 * notification, so a binding reading them is not told when a value is replaced later.
 */
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using System;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    /// <summary>
    /// Internal by default, so only code in this assembly can use it. It holds every member of
    /// KaiPiaoModel22 plus OrderId and OrderNumber.
    /// </summary>
    class KaiPiaoModel12
    {
        /// <summary>
        /// 支付方式id
        /// </summary>
        private String _Key;

        /// <summary>
        /// 支付方式id
        /// </summary>
        public String Key
        {
            get
            {
                return _Key;
            }

            set
            {
                // Stored exactly as given: null, empty or padded keys are not trimmed or replaced,
                // unlike the trimmed strings in the search view model.
                _Key = value;
            }
        }

        /// <summary>
        /// 团队ID
        /// </summary>
        private String _TeamId;

        /// <summary>
        /// 团队ID
        /// </summary>
        public String TeamId
        {
            get
            {
                return _TeamId;
            }

            set
            {
                // The team id is plain text with no format check, so any string, including null,
                // is accepted.
                _TeamId = value;
            }
        }

        /// <summary>
        /// 模板ID
        /// </summary>
        private String _TemplateId;

        /// <summary>
        /// 模板ID
        /// </summary>
        public String TemplateId
        {
            get
            {
                return _TemplateId;
            }

            set
            {
                // Template id and name are separate fields, and nothing keeps them consistent with
                // each other.
                _TemplateId = value;
            }
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        private String _TemplateName;

        /// <summary>
        /// 模板名称
        /// </summary>
        public String TemplateName
        {
            get
            {
                return _TemplateName;
            }

            set
            {
                _TemplateName = value;
            }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        private String _PayName;

        /// <summary>
        /// 支付方式
        /// </summary>
        public String PayName
        {
            get
            {
                return _PayName;
            }

            set
            {
                // The pay-method name is stored independently of Key, so a caller setting one
                // should set the other to match.
                _PayName = value;
            }
        }

        /// <summary>
        /// 订单ID
        /// </summary>
        private String _OrderId;

        /// <summary>
        /// 订单ID
        /// </summary>
        public String OrderId
        {
            get
            {
                return _OrderId;
            }

            set
            {
                // Set by the caller only; this class never fills the order id itself.
                _OrderId = value;
            }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        private String _OrderNumber;

        /// <summary>
        /// 订单号
        /// </summary>
        public String OrderNumber
        {
            get
            {
                return _OrderNumber;
            }

            set
            {
                _OrderNumber = value;
            }
        }

        /// <summary>
        /// 缴费项目列表
        /// </summary>
        private List<TollItemList> _Toll;

        /// <summary>
        /// 缴费项目列表
        /// </summary>
        public List<TollItemList> Toll
        {
            get
            {
                // The getter hands out the stored list itself, so adding or removing items through
                // it changes this model's contents.
                return _Toll;
            }

            set
            {
                // Only the reference is kept, with no copy, so later changes to the caller's list
                // show up here; null is allowed and is returned as is.
                _Toll = value;
            }
        }
    }

    /// <summary>
    /// Same fields and behaviour as KaiPiaoModel12, but with no order id or order number, so it
    /// suits data not yet tied to an order.
    /// </summary>
    class KaiPiaoModel22
    {
        /// <summary>
        /// 支付方式id
        /// </summary>
        private String _Key;

        /// <summary>
        /// 支付方式id
        /// </summary>
        public String Key
        {
            get
            {
                return _Key;
            }

            set
            {
                _Key = value;
            }
        }

        /// <summary>
        /// 团队ID
        /// </summary>
        private String _TeamId;

        /// <summary>
        /// 团队ID
        /// </summary>
        public String TeamId
        {
            get
            {
                return _TeamId;
            }

            set
            {
                _TeamId = value;
            }
        }

        /// <summary>
        /// 模板ID
        /// </summary>
        private String _TemplateId;

        /// <summary>
        /// 模板ID
        /// </summary>
        public String TemplateId
        {
            get
            {
                return _TemplateId;
            }

            set
            {
                _TemplateId = value;
            }
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        private String _TemplateName;

        /// <summary>
        /// 模板名称
        /// </summary>
        public String TemplateName
        {
            get
            {
                return _TemplateName;
            }

            set
            {
                _TemplateName = value;
            }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        private String _PayName;

        /// <summary>
        /// 支付方式
        /// </summary>
        public String PayName
        {
            get
            {
                return _PayName;
            }

            set
            {
                _PayName = value;
            }
        }

        /// <summary>
        /// 缴费项目列表
        /// </summary>
        private List<TollItemList> _Toll;

        /// <summary>
        /// 缴费项目列表
        /// </summary>
        public List<TollItemList> Toll
        {
            get
            {
                return _Toll;
            }

            set
            {
                // As in the other class, the list reference is shared with the caller rather than
                // copied.
                _Toll = value;
            }
        }
    }
}
