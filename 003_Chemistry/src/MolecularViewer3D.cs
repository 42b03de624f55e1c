using System.Windows.Forms;

using Mathematics;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// Viewer adding nothing to ObjectViewer3D; the constructor only calls base.
    /// </summary>
    public class MolecularViewer3D : ObjectViewer3D
    {
      public MolecularViewer3D() : base()
      {
      } 
    }
}
