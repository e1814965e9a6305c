/*
 * A tree node that carries a signal's info and right-image data (image, index, key) next to the
 * usual text and image, with constructors that either forward to the base node or store the signal
 * info.
 */
namespace QuasaTo
{
    using System.Drawing;

    using Telerik.WinControls.Data;

    internal class RadTreeSignalNode : RadTreeNodeFixed
    {
        public Image RightImage;

        /// <summary>
        /// Starts at -1 rather than 0, which would be a valid first index.
        /// </summary>
        public int RightImageIndex = -1;

        public string RightImageKey;

        public Add_Status_Signals_RadTree.SignalInfo SignalInfo;

        public RadTreeSignalNode()
        {
        }

        public RadTreeSignalNode(string text)
            : base(text)
        {
        }

        public RadTreeSignalNode(string text, bool expanded)
            : base(text, expanded)
        {
        }

        public RadTreeSignalNode(string text, Image image)
            : base(text, image)
        {
        }

        public RadTreeSignalNode(string text, Image image, bool expanded)
            : base(text, image, expanded)
        {
        }

        /// <summary>
        /// No text is passed here; only the signal info is stored.
        /// </summary>
        public RadTreeSignalNode(Add_Status_Signals_RadTree.SignalInfo signalInfo)
        {
            this.SignalInfo = signalInfo;
        }
    }
}
