/*
 * Extends the viewer with an ordered list of 3D objects, each paired with the shape it created
 * when it was added. Lookups scan the list linearly and match entries with ==. The paint hooks
 * first run the base coordinate-system pass, then visit the shapes in insertion order and skip any
 * shape that is not visible.
 */
using System;
using System.Collections.Generic;

using Base;
using Mathematics;


namespace Space3D
{
    public class ObjectViewer3D : VirtualViewer3D
    {
        /// <summary>
        /// Keeps an object and its shape together, so the shape is created once per object and can
        /// be found from either side.
        /// </summary>
        class ObjectEntry
        {
            public IObject3D Object = null;
            public IShape3D ObjectShape = null;
        };

        private List<ObjectEntry> objectModel = new List<ObjectEntry>();

        public ObjectViewer3D()
        {
        }

        public int CountObjects
        {
            get { return objectModel.Count; }
        }

        /// <summary>
        /// Rejects null and any object already in the model; the shape comes from the object's own
        /// CreateShape at this point.
        /// </summary>
        public void Add(IObject3D obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (Contains(obj))
                throw new DuplicateObjectException("The specified object is already part of the object model", "obj");

            ObjectEntry objectEntry = new ObjectEntry();
            objectEntry.Object = obj;
            objectEntry.ObjectShape = obj.CreateShape();
            objectModel.Add(objectEntry);
        }

        /// <summary>
        /// Empties the model before the base clear, so the base clear's refresh paints a scene
        /// without objects.
        /// </summary>
        public override void Clear()
        {
            objectModel.Clear();
            base.Clear();
        }

        public bool Contains(IObject3D obj)
        {
            for (int i = 0; i < objectModel.Count; i++)
            {
                if (objectModel[i].Object == obj)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the object is not in the model.
        /// </summary>
        public IShape3D FindShape(IObject3D obj)
        {
            IShape3D shape = null;

            for (int i = 0; i < objectModel.Count; i++)
            {
                if (objectModel[i].Object == obj)
                {
                    shape = objectModel[i].ObjectShape;
                    break;
                }
            }

            return shape;
        }

        /// <summary>
        /// An index outside 0 to CountObjects - 1 throws through the list indexer.
        /// </summary>
        public IObject3D GetObject(int index)
        {
            return objectModel[index].Object;
        }

        public IShape3D GetShape(int index)
        {
            return objectModel[index].ObjectShape;
        }


        /// <summary>
        /// Accepts either an object or a shape and returns the position of the first entry holding
        /// it, or -1 when there is none.
        /// </summary>
        public int IndexOf(object modelElement)
        {
            int index = -1;

            for (int i = 0; i < objectModel.Count; ++i)
            {
                ObjectEntry objectEntry = objectModel[i];
                if (objectEntry.Object == modelElement || objectEntry.ObjectShape == modelElement)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// The base pass runs first, so the coordinate axes are prepared before the object shapes.
        /// </summary>
        protected override void PrepareRendering(Graphics3D graphics)
        {
            base.PrepareRendering(graphics);
            foreach (ObjectEntry item in objectModel)
            {
                if (item.ObjectShape.Visible)
                    item.ObjectShape.PrepareRendering(graphics);
            }
        }

        protected override void Render(Graphics3D graphics)
        {
            base.Render(graphics);

            foreach (ObjectEntry item in objectModel)
            {
                if (item.ObjectShape.Visible)
                    item.ObjectShape.Render(graphics);
            }
        }

        /// <summary>
        /// Colors cycle by each entry's position in the whole model, so entry 8 gets Magenta. Only
        /// SkeletonShape3D&lt;Point3D&gt; shapes are colored, but other entries still use up a
        /// palette slot.
        /// </summary>
        public void AssignColors()
        {
            System.Drawing.Color[] colors = { System.Drawing.Color.SteelBlue, System.Drawing.Color.Magenta, System.Drawing.Color.Yellow, System.Drawing.Color.Cyan, System.Drawing.Color.Red, System.Drawing.Color.Green, System.Drawing.Color.Blue };
            for (int iShape = 0; iShape < objectModel.Count; ++iShape)
            {
                IShape3D shape = objectModel[iShape].ObjectShape;
                if (shape is SkeletonShape3D<Point3D>)
                {
                    (shape as SkeletonShape3D<Point3D>).Color = colors[iShape % colors.Length];
                }
            }
        }
    }
}
