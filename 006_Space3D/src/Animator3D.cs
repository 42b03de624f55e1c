/*
 * Base for animators that change one object per frame. The object is required at construction, and
 * subclasses implement NextFrame.
 */
using System;
using Base;
using Mathematics;

namespace Space3D {
	public abstract class Animator3D {
		private IObject3D item = null;
		
		protected Animator3D(IObject3D item) {
			if(item == null)
				throw new ArgumentNullException("item");
			this.item = item;
		}

		public IObject3D Item {
			get {
				return this.item;
			}
		}
		
		public abstract bool NextFrame();
	}
}
