/*
 * Defines a bindable item that pairs a display name with a string value for WPF views, built on
 * MvvmLight's ViewModelBase. Views are told about changes in three different ways. DisplayName,
 * Value and IsEnabled notify only when the value really changes. IsOpenRep and IsInitLoad notify
 * on every assignment. KeyId and ViewEnumType never notify.
 */
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    public class KeyValueEntity : ViewModelBase
    {
        /// <summary>
        /// Starts non-null, so a view bound before any assignment receives a string instead of
        /// null.
        /// </summary>
        private string mDisplayName = string.Empty;

        public string DisplayName
        {
            get { return mDisplayName; }
            set
            {
                // String inequality compares contents, so assigning the same text again raises no
                // PropertyChanged.
                if (mDisplayName != value)
                {
                    mDisplayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        private string mValue = string.Empty;

        public string Value
        {
            get { return mValue; }
            set
            {
                if (mValue != value)
                {
                    mValue = value;
                    RaisePropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Defaults to true, so a newly created item starts enabled until a caller turns it off.
        /// </summary>
        private bool mIsEnabled = true;

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set
            {
                if (mIsEnabled != value)
                {
                    mIsEnabled = value;
                    RaisePropertyChanged("IsEnabled");
                }
            }
        }

        private string keyId;

        /// <summary>
        /// Plain property with no notification, so changing it after the view has bound to it will
        /// not refresh the view.
        /// </summary>
        public string KeyId
        {
            get { return keyId; }
            set { keyId = value; }
        }

        private MessageTokenType viewEnumType;

        /// <summary>
        /// Also raises nothing, so set it before the item is handed to a view.
        /// </summary>
        public MessageTokenType ViewEnumType
        {
            get { return viewEnumType; }
            set { viewEnumType = value; }
        }

        private bool isOpenRep;

        public bool IsOpenRep
        {
            get { return isOpenRep; }
            // Raises PropertyChanged on every set, even when the value is unchanged. The lambda
            // overload takes the name "IsOpenRep" from the expression, so a rename keeps the
            // notification in step.
            set
            {
                isOpenRep = value;
                RaisePropertyChanged(() => IsOpenRep);
            }
        }

        private bool isInitLoad;

        public bool IsInitLoad
        {
            get { return isInitLoad; }
            // Like IsOpenRep, this notifies on every assignment without comparing the old value
            // first.
            set
            {
                isInitLoad = value;
                RaisePropertyChanged(() => IsInitLoad);
            }
        }
    }
}
