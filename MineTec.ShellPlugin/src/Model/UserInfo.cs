/*
 * Bindable login details. Each property keeps its value in a private backing field and raises
 * PropertyChanged through ViewModelBase, so bound controls update.
 */
using System;
using GalaSoft.MvvmLight;

namespace MineTec.ShellPlugin.Model
{
    public class UserInfo : ViewModelBase
    {
        /// <summary>
        /// The string fields start empty rather than null.
        /// </summary>
        private string mUserId = string.Empty;
        public string UserId
        {
            get { return this.mUserId; }
            set
            {
                // Each setter returns early when the value is unchanged, so setting the same value
                // raises no notification. The name passed to RaisePropertyChanged must match the
                // property name, or bindings will not refresh.
                if (this.mUserId == value) return;
                this.mUserId = value;
                this.RaisePropertyChanged("UserId");
            }
        }

        private string mLoginName = string.Empty;
        public string LoginName
        {
            get { return this.mLoginName; }
            set
            {
                if (this.mLoginName == value) return;
                this.mLoginName = value;
                this.RaisePropertyChanged("LoginName");
            }
        }

        private string mLoginPass = string.Empty;
        public string LoginPass
        {
            get { return this.mLoginPass; }
            set
            {
                if (this.mLoginPass == value) return;
                this.mLoginPass = value;
                this.RaisePropertyChanged("LoginPass");
            }
        }

        private bool mIsAutoLogin = false;
        public bool IsAutoLogin
        {
            get { return this.mIsAutoLogin; }
            set
            {
                if (this.mIsAutoLogin == value) return;
                this.mIsAutoLogin = value;
                this.RaisePropertyChanged("IsAutoLogin");
            }
        }


        /// <summary>
        /// Defaults to the time the instance is created.
        /// </summary>
        private DateTime mLoginTime = DateTime.Now;
        public DateTime LoginTime
        {
            get { return this.mLoginTime; }
            set
            {
                if (this.mLoginTime == value) return;
                this.mLoginTime = value;
                this.RaisePropertyChanged("LoginTime");
            }
        }
    }
}
