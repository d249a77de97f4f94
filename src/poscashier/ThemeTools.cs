/*
 * Gives a DSkin combo box's drop-down list a green border, white background, and dark-grey 14 px
 * left-aligned entries 40 px tall.
 */
using System.Drawing;
using DSkin.Controls;

namespace poscashier
{
    class ThemeTools
    {
        public static void SetComboBoxTheme(DSkinComboBox comboBox)
        {
            comboBox.InnerListBox.Borders.AllColor = Color.FromArgb(65, 192, 96);
            comboBox.InnerListBox.BackColor = Color.White;
            // Only the items present at this call are restyled.
            foreach (DSkin.DirectUI.DuiLabel item in comboBox.Items)
            {
                item.ForeColor = Color.FromArgb(64, 64, 64);
                item.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
                item.Height = 40;
                item.TextAlign = ContentAlignment.MiddleLeft;
            }
        }
    }
}
