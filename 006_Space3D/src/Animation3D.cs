/*
 * Groups several animators and steps them together frame by frame. NextFrame advances every
 * animator, counts the frame, and marks the whole animation finished once no animator reports more
 * frames; after that, further calls do nothing and keep returning false.
 */
using System.Collections.Generic;
using Base;

namespace Space3D {
	public class Animation3D {

		List<Animator3D> animators = new List<Animator3D>();
		int framesPerformed = 0;
		bool completed = false;
		//---------------------------------
		#region Constructors...
		public Animation3D() {
		}
		#endregion
		#region Public properties...
		public bool HasStarted {
			get {
				return this.framesPerformed > 0;
			}
		}

		public int CountAnimators {
			get {
				return this.animators.Count;
			}
		}
		#endregion
		#region Public methods...
		public void Add(Animator3D animator) {
			if(animator == null)
				throw new System.ArgumentNullException("animator");
			
			if(animators.Contains(animator))
				throw new DuplicateObjectException("The specified object animator is already part of the animation", "animator");
				
			animators.Add(animator);
		}
		
		public Animator3D GetAnimator(int index) {
			return this.animators[index];
		}
		
		/// <summary>
		/// Returns true while at least one animator still has frames. Every animator is called on
		/// each frame, with no early exit. With no animators, the first call completes the
		/// animation and returns false.
		/// </summary>
		public bool NextFrame() {
			if(this.completed == false) {

				bool result = false;
				
				//Calculate new positions...
				for(int i = 0; i < this.animators.Count; i++) {
					if(animators[i].NextFrame()) {
						result = true;
					}				
				}
				
				framesPerformed++;
				this.completed = !result;
			}
			
			return !this.completed;
		}
		#endregion
	}
}
