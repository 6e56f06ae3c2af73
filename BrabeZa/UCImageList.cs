using System.Drawing;

namespace BrabeZa
{
    /// <summary>
    /// The tree's images, by the positions of the ImageList enum. The art is missing: each image is
    /// a blank placeholder.
    /// </summary>
    public class UCImageList
    {
        public UCImageList()
        {
            ImagesList = new System.Windows.Forms.ImageList();
            for (int i = 0; i < 18; i++)
                ImagesList.Images.Add(new Bitmap(16, 16));
        }

        public System.Windows.Forms.ImageList ImagesList { get; private set; }
    }
}
