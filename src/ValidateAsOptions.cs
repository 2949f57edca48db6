/*
 * Holds a column's server- and client-side validation choice as an expandable property-grid
 * object, keeping the method's name and index paired. FormatMethod maps a name to an index under
 * the "VALIDATE" category, and FormatMethodIndex maps an index back to a name. After either
 * assignment, aValidateAsOptions is reloaded through site.CurrentSite for the new index. Configure
 * is display text for an editor button. The IComponent part only stores a site and raises
 * Disposed.
 */
using System;
using System.ComponentModel;
using CustomControls.ApplicationBlocks;

namespace WELVATO.CMSCreator2 {
    //Start: Class ValidateAsOptions
    [TypeConverter(typeof(WELVATO.CMSCreator2.ValidateAsOptionsConverter))]
    [Description("Expand to see the validate configuration options.")]
    [Serializable()]
    public class ValidateAsOptions : CustomControls.ApplicationBlocks.DynamicTypeDescriptor, IComponent {
        #region Constructor

        public ValidateAsOptions() {
        }

        #endregion

        #region Variables
        /// <summary>
        /// Per-method variables from getVars, kept in step with iFormatMethod by both setters and
        /// null before either has run.
        /// </summary>
        internal System.Collections.ArrayList aValidateAsOptions;
        private System.ComponentModel.ISite _curISBNSite;
        private EventHandler copyOfDisposedHandler;
        #endregion

        #region Methods

        /// <summary>
        /// Renames only FormatMethod to "Format Method" for the grid; other names get the base
        /// result.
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
        /// Accessors combine into and remove from copyOfDisposedHandler, which returns to null once
        /// every handler has been removed.
        /// </summary>
        public event EventHandler Disposed {
            add {
                copyOfDisposedHandler = (EventHandler) System.Delegate.Combine(copyOfDisposedHandler, value);
            }
            remove {
                copyOfDisposedHandler = (EventHandler) System.Delegate.Remove(copyOfDisposedHandler, value);
            }
        }

        /// <summary>
        /// Hidden from the property grid; it just stores and returns whatever site the host
        /// assigns, null by default.
        /// </summary>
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
        /// Dispose only notifies listeners with EventArgs.Empty; it frees nothing and may run any
        /// number of times.
        /// </summary>
        public virtual void Dispose() {
            if (copyOfDisposedHandler != null) {
                copyOfDisposedHandler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Defaults of "" and 0 are not checked against each other; the first call to either setter
        /// is what pairs them and loads the options.
        /// </summary>
        private string sFormatMethod = "";
        private int iFormatMethod = 0;
        private string sConfigure = "Click the button to configure.";
        
        [Description("The functions to use to perform validation on the server and the client. Click on configure to set the options.")]
        [TypeConverter(typeof(WELVATO.CMSCreator2.ValidateAsConverter))]
        [DefaultValue(true)]
        public string FormatMethod {
            get {
                return this.sFormatMethod;
            }
            // The index is looked up from the new name under "VALIDATE" before getVars uses it, so
            // the options always follow the name just set.
            set {
                sFormatMethod = value;
                iFormatMethod = site.CurrentSite.getMethodIndex(value, "VALIDATE");
                aValidateAsOptions = site.CurrentSite.getVars(iFormatMethod);
            }
        }
        internal int FormatMethodIndex {
            get {
                return iFormatMethod;
            }
            // The index drives both derived values: getMethodName supplies the name, and getVars
            // reloads the options for that same index.
            set {
                iFormatMethod = value;
                sFormatMethod = site.CurrentSite.getMethodName(value);
                aValidateAsOptions = site.CurrentSite.getVars(iFormatMethod);
            }
        }
        
        /// <summary>
        /// The grid keeps this text read-only; editing goes through
        /// ConfigureValidateAsUITypeEditor.
        /// </summary>
        [ReadOnly(true)]
        [EditorAttribute(typeof(WELVATO.CMSCreator2.ConfigureValidateAsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
    //End: Class ValidateAsOptions
}
