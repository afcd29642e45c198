/*
 * Stores a Theme loaded from the file name given through ThemeXML and exposes it to controls
 * through Theme. IsEmpty treats a null component or a blank file name as having no theme. The
 * component owns the Theme object and disposes it along with itself.
 */
using System.ComponentModel;

namespace ShogiExplorer.Controls
{
    public class ThemeComponent : Component
    {
        private IContainer components;

        public ThemeComponent()
        {
            this.InitializeComponent();
        }

        public ThemeComponent(IContainer container)
        {
            // Adding itself to the container means the container disposes it, and with it the
            // theme, when the container is disposed.
            container.Add(this);
            this.InitializeComponent();
        }

        private string themeFileName = string.Empty;
        /// <summary>
        /// Created at construction, so Theme never returns null before disposal, even when no file
        /// has been loaded.
        /// </summary>
        private Theme theme = new Theme();

        [DefaultValue("")]
        public string ThemeXML
        {
            get
            {
                return this.themeFileName;
            }
            set
            {
                // Assigning the same name again does not reload the file.
                if (themeFileName != value)
                {
                    this.themeFileName = value;
                    try
                    {
                        // Any exception from Load is caught and discarded, so ThemeXML keeps the
                        // new name whether or not loading succeeded.
                        this.theme.Load(value);
                    }
                    catch
                    {

                    }
                }
            }
        }

        [Browsable(false)]
        public Theme Theme
        {
            get
            {
                return this.theme;
            }
        }

        public static bool IsEmpty(ThemeComponent themeComp)
        {
            // Checks only the file name, not whether the theme actually loaded.
            if (themeComp == null || string.IsNullOrEmpty(themeComp.ThemeXML))
            {
                return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && this.theme != null)
            {
                this.theme.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
