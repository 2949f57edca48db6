/*
 * Holds a column's display-format choice as an expandable property-grid object, keeping the chosen
 * method's name and index in step and refetching that method's option list on every change.
 * Setting FormatMethod by name or FormatMethodIndex by number looks up the other value through
 * site.CurrentSite and reloads aDisplayAsOptions. Configure only carries placeholder text shown
 * beside an editor button. The IComponent members store a site and raise Disposed, with no state
 * to release.
 */
using System;
using System.ComponentModel;
using CustomControls.ApplicationBlocks;

namespace WELVATO.CMSCreator2 {
    //Start: Class DisplayAsOptions
    [TypeConverter(typeof(WELVATO.CMSCreator2.DisplayAsOptionsConverter))]
    [Description("Expand to see the display configuration options.")]
    [Serializable()]
    public class DisplayAsOptions : CustomControls.ApplicationBlocks.DynamicTypeDescriptor, IComponent {
        #region Constructor

        public DisplayAsOptions() { 
        }

        #endregion

        #region Variables
        
        /// <summary>
        /// Option list for the current method, fetched from site.CurrentSite.getVars with
        /// iFormatMethod; it stays null until one of the two format setters runs.
        /// </summary>
        internal System.Collections.ArrayList aDisplayAsOptions;
        private System.ComponentModel.ISite _curISBNSite;
        private EventHandler copyOfDisposedHandler;
        #endregion

        #region Methods

        /// <summary>
        /// Gives FormatMethod the grid label "Format Method" with a space; every other property
        /// name is passed to the base class.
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
        /// Handlers are kept in copyOfDisposedHandler by hand; Delegate.Combine with a null field
        /// returns the new handler alone, and removing the last handler leaves null, which Dispose
        /// checks for.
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
        /// Only raises Disposed with empty arguments; no fields are cleared, so a second call
        /// raises the event again.
        /// </summary>
        public virtual void Dispose() {
            if (copyOfDisposedHandler != null) {
                copyOfDisposedHandler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// sFormatMethod and iFormatMethod start as an empty name and index 0, and only the two
        /// setters below keep them consistent; writing one field directly would leave the other
        /// field and aDisplayAsOptions stale.
        /// </summary>
        private string sFormatMethod = "";
        private int iFormatMethod = 0;
        private string sConfigure = "Click the button to configure.";
        
        [Description("The formatting controls to apply when displaying this column. Click on configure to set the options.")]
        [TypeConverter(typeof(WELVATO.CMSCreator2.DisplayAsConverter))]
        [DefaultValue(true)]
        public string FormatMethod {
            get {
                return this.sFormatMethod;
            }
            // The name is stored first, then its index is looked up under the "DISPLAY" category,
            // and the options are reloaded from that index, so the lookup must come before
            // getVars.
            set {
                sFormatMethod = value;
                iFormatMethod = site.CurrentSite.getMethodIndex(value, "DISPLAY");
                aDisplayAsOptions = site.CurrentSite.getVars(iFormatMethod);
            }
        }
        internal int FormatMethodIndex {
            get {
                return iFormatMethod;
            }
            // Reverse path of FormatMethod: the index is stored, the name is read back with
            // getMethodName, and the options are reloaded for the same index; no category is
            // passed here.
            set {
                iFormatMethod = value;
                sFormatMethod = site.CurrentSite.getMethodName(value);
                aDisplayAsOptions = site.CurrentSite.getVars(iFormatMethod);
            }
        }

        /// <summary>
        /// Read-only so the placeholder text cannot be typed over in the grid; the attached
        /// UITypeEditor supplies the button that does the configuring.
        /// </summary>
        [ReadOnly(true)]
        [EditorAttribute(typeof(WELVATO.CMSCreator2.ConfigureDisplayAsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
    //End: Class DisplayAsOptions
}
