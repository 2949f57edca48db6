/*
 * Holds a column's client edit-control choice as an expandable property-grid object, keeping the
 * method's name and index in step. Assigning FormatMethod resolves the index under the "EDIT"
 * category, while assigning FormatMethodIndex resolves the name, and either path then refetches
 * aEditAsOptions through site.CurrentSite. Configure is placeholder text that hosts an editor
 * button. Site and Disposed give the bare IComponent contract, and Dispose does nothing but
 * notify.
 */
using System;
using System.ComponentModel;
using CustomControls.ApplicationBlocks;

namespace WELVATO.CMSCreator2 {
    //Start: Class EditAsOptions
    [TypeConverter(typeof(WELVATO.CMSCreator2.EditAsOptionsConverter))]
    [Description("Expand to see the edit configuration options.")]
    [Serializable()]
    public class EditAsOptions : CustomControls.ApplicationBlocks.DynamicTypeDescriptor , IComponent {
        #region Constructor

        public EditAsOptions() {
        }

        #endregion

        #region Variables
        /// <summary>
        /// Variables for the chosen edit method as returned by getVars; null until a format setter
        /// has run, and replaced wholesale on every change.
        /// </summary>
        internal System.Collections.ArrayList aEditAsOptions;
        private System.ComponentModel.ISite _curISBNSite;
        private EventHandler copyOfDisposedHandler;
        #endregion

        #region Methods

        /// <summary>
        /// Only the FormatMethod name is relabelled for display; anything else falls through to the
        /// base class lookup.
        /// </summary>
        public override string GetLocalizedName(string Name) {
            switch (Name) {
                case "FormatMethod":
                    return "Format Method";
                default:
                    return base.GetLocalizedName(Name);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Delegate.Combine and Delegate.Remove return new delegates, so the field is reassigned
        /// each time; after the last handler is removed it is null again.
        /// </summary>
        public event EventHandler Disposed {
            add {
                copyOfDisposedHandler = (EventHandler) System.Delegate.Combine(copyOfDisposedHandler, value);
            }
            remove {
                copyOfDisposedHandler = (EventHandler) System.Delegate.Remove(copyOfDisposedHandler, value);
            }
        }

        [BrowsableAttribute(false)]
        public virtual System.ComponentModel.ISite Site {
            get {
                return _curISBNSite;
            }
            set {
                _curISBNSite = value;
            }
        }
        /// <summary>
        /// Fires Disposed when at least one handler is attached and releases nothing, so repeated
        /// calls notify repeatedly.
        /// </summary>
        public virtual void Dispose() {
            if (copyOfDisposedHandler != null) {
                copyOfDisposedHandler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Name and index start as "" and 0 without any lookup, so aEditAsOptions has no matching
        /// list until a setter runs.
        /// </summary>
        private string sFormatMethod = "";
        private int iFormatMethod = 0;
        private string sConfigure = "Click the button to configure.";
        
        [Description("The editing controls to provide on the client. Click on configure to set the options.")]
        [TypeConverter(typeof(WELVATO.CMSCreator2.EditAsConverter))]
        [DefaultValue(true)]
        public string FormatMethod {
            get {
                return this.sFormatMethod;
            }
            // The order matters: getVars needs the index that getMethodIndex has just produced for
            // this name under "EDIT".
            set {
                sFormatMethod = value;
                iFormatMethod = site.CurrentSite.getMethodIndex(value, "EDIT");
                aEditAsOptions = site.CurrentSite.getVars(iFormatMethod);
            }
        }
        internal int FormatMethodIndex {
            get {
                return iFormatMethod;
            }
            // Setting by index skips the category and trusts the number; the name is derived from
            // it, then the options are refetched.
            set {
                iFormatMethod = value;
                sFormatMethod = site.CurrentSite.getMethodName(value);
                aEditAsOptions = site.CurrentSite.getVars(iFormatMethod);
            }
        }
        
        /// <summary>
        /// The grid shows this string read-only; the configure action lives in
        /// ConfigureEditAsUITypeEditor.
        /// </summary>
        [ReadOnly(true)]
        [EditorAttribute(typeof(WELVATO.CMSCreator2.ConfigureEditAsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(true)]
        public string Configure {
            get {
                return this.sConfigure;
            }
            set {
                this.sConfigure = value;
            }
        }
        #endregion
    }
    //End: Class EditAsOptions
}
