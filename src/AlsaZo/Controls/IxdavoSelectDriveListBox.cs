/*
 * An owner-drawn list box where each row shows a drive icon followed by "volume name (drive
 * letter)". AddItem wraps the three values in a DriveItemData and adds it to Items, and OnDrawItem
 * casts each row back to that type to paint it. The designer sets OwnerDrawFixed with 50-pixel
 * rows, so the list box calls OnDrawItem for every visible row. The three image properties hold
 * images for callers to pass in as icons.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlsaZo.Controls
{
	/// <summary>
	/// Summary description for IxdavoSelectDriveListBox.
	/// </summary>
    public partial class IxdavoSelectDriveListBox : ListBox
	{
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are disposed only on an explicit Dispose, not from a finalizer
			// path; the base class is disposed in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public IxdavoSelectDriveListBox()
		{
			InitializeComponent();
		}

        public int AddItem(Image icon, string driveLetter, string volumeName)
        {
            // DriveItemData takes the volume name before the drive letter, the reverse of
            // AddItem's parameter order.
            DriveItemData data = new DriveItemData(icon, volumeName, driveLetter);
            // Returns the zero-based index that Items.Add assigned to the new row.
            return Items.Add(data);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when there is no real item to paint, so returning here keeps Items from
            // being indexed out of range.
            if (e.Index < 0 || this.Items.Count == 0)
            {
                return;
            }

            Color textColor;

            // A selected row uses the system highlight colours; any other row uses the control's
            // own BackColor and ForeColor.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                using (Brush brush = new SolidBrush(SystemColors.Highlight))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
                textColor = SystemColors.HighlightText;
            }
            else
            {
                using (Brush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
                textColor = ForeColor;
            }

            // This cast only works for items added through AddItem; any other object in Items
            // throws InvalidCastException here.
            DriveItemData itemData = (DriveItemData)this.Items[e.Index];
            
            //Draw icon
            {
                Rectangle boundsIcon = new Rectangle(e.Bounds.X, e.Bounds.Y, 48, 48);
                e.Graphics.DrawImage(itemData.DriveIcon, boundsIcon);

                // Text starts 5 pixels past the 48-pixel icon: with bounds X=0 and Width=120 it
                // begins at X=53 with width 67.
                Rectangle boundsText = new Rectangle(e.Bounds.X + boundsIcon.Width + 5, e.Bounds.Y, e.Bounds.Width - (boundsIcon.Width + 5), e.Bounds.Height);
                string text = string.Format("{0} ({1})", itemData.VolumeName, itemData.DriveLetter);
                // NoClipping lets long text run past boundsText, and VerticalCenter centres it
                // within the row height.
                TextFormatFlags flags = TextFormatFlags.NoClipping | TextFormatFlags.VerticalCenter;
                TextRenderer.DrawText(e.Graphics, text, Font, boundsText, textColor, flags);
            }
        }

        public Image ImageCD
        {
            get { return this._imageCD; }
            set { this._imageCD = value; }
        }
        private Image _imageCD = null;

        public Image ImageNetwork
        {
            get { return this._imageNetwork; }
            set { this._imageNetwork = value; }
        }
        private Image _imageNetwork = null;

        public Image ImageHDD
        {
            get { return this._imageHDD; }
            set { this._imageHDD = value; }
        }
        private Image _imageHDD;
	}
}
