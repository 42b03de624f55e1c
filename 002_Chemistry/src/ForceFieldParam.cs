/*
 * Stores one read-write flag, which starts false, with no validation or other state.
 */
using Mathematics;
using Space3D;
using Base;
using Chemistry;
using Evolution;

namespace Chemistry
{
    public class ForceFieldParam
    {
        private bool isDefault = false;

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }
    }
}
