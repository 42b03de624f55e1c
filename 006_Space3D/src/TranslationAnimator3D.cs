/*
 * Moves an object in fixed steps from a start position towards an end position, one step per
 * frame. The first frame only places the object's center at the start.
 */
namespace Space3D {
	public class TranslationAnimator3D : Animator3D {

		private Vector3D startPosition = new Vector3D();
		private Vector3D endPosition = new Vector3D();
		
		private double translationIncrement = 0.2;
		private int framesPerformed = 0;
		
		private bool completed = false;
		//---------------------------------------
		#region Constructors...
		public TranslationAnimator3D(IObject3D item, Vector3D startPosition, Vector3D endPosition) : base(item) {
			if(startPosition == null)
				throw new System.ArgumentNullException("startPosition");
			if(endPosition == null)
				throw new System.ArgumentNullException("endPosition");
										
			this.startPosition.Set(startPosition);
			this.endPosition.Set(endPosition);			
		}
		#endregion	
		#region Interface Animator3D...		
		public override bool NextFrame() {
			if(this.completed == false) {
				//Animate...
				if(framesPerformed > 0) {
					Vector3D direction = new Vector3D();
					direction.SetToDifference(endPosition, startPosition);
					
					double distance = direction.Length;
					direction.Normalize();
					
					direction.Stretch(translationIncrement);
					
					Item.Translate(direction);
					                     
					framesPerformed++;
					// Example with start and end 1.0 apart: frame 1 places the center and frames 2
					// to 6 each move 0.2. After frame 6 the check 6 × 0.2 > 1.0 ends the
					// animation, having moved 1.0 in total.
					this.completed = (framesPerformed * translationIncrement) > distance;
				}
				//Initialize the start position on first step...
				else {
					this.Item.SetCenter(startPosition);
					framesPerformed++;
				}
			}
			
			return !this.completed;
		}			
		#endregion
	} 
}
