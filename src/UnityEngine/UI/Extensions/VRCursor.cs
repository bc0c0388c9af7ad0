using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour {
		
		/// <summary>
		/// The x sens.
		/// </summary>
		public float xSens;
		/// <summary>
		/// The y sens.
		/// </summary>
		public float ySens;
		
		/// <summary>
		/// The current collider.
		/// </summary>
		private Collider currentCollider;
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update() {

			// The cursor follows the mouse, scaled per axis, and keeps its own z. For example,
			// xSens 0.01 and mouse x 400 give x = 4, and ySens 0.01 and mouse y 300 give y = 3 - 1
			// = 2.
			Vector3 desiredPosition = new Vector3();
			desiredPosition.x = Input.mousePosition.x * xSens;
			desiredPosition.y = Input.mousePosition.y * ySens -1;
			desiredPosition.z = this.transform.position.z;
			this.transform.position = desiredPosition;
			// The input module reads this position every frame.
			VRInputModule.cursorPosition = this.transform.position;
			if(Input.GetMouseButtonDown(0)){
				// A click submits only while a trigger collider is under the cursor.
				if(currentCollider){
					VRInputModule.PointerSubmit(currentCollider.gameObject);
				}
			}
		}
		
		/// <summary>
		/// Raises the trigger enter event.
		/// </summary>
		/// <param name="other">Other.</param>
		void OnTriggerEnter(Collider other) {
			VRInputModule.PointerEnter(other.gameObject);
			// Only the most recently entered collider is held, and it receives the submit.
			currentCollider = other;
		}
		
		
		/// <summary>
		/// Raises the trigger exit event.
		/// </summary>
		/// <param name="other">Other.</param>
		void OnTriggerExit(Collider other) {
			
			VRInputModule.PointerExit(other.gameObject);
			currentCollider = null;
		}
	}
}
