/*
 * Holds a helper that selects every row of a ListView.
 */
using System.Windows.Forms;

namespace QuasaTo
{
    static class NativeMethods
    {
        /// <summary>Selects every row of a list, a virtual list included.</summary>
        public static void SelectAllItems(ListView listView)
        {
            // In virtual mode the row count comes from VirtualListSize.
            int count = listView.VirtualMode ? listView.VirtualListSize : listView.Items.Count;
            // BeginUpdate and EndUpdate hold off redrawing while indices are added one at a time.
            // Rows that are already selected are skipped.
            listView.BeginUpdate();
            for (int i = 0; i < count; i++)
            {
                if (!listView.SelectedIndices.Contains(i))
                    listView.SelectedIndices.Add(i);
            }
            listView.EndUpdate();
        }
    }
}
