using UnityEngine;

namespace Scripts
{
	/// <summary>
	/// Marks an object as belonging to an ObjectPool so it can return itself.
	/// </summary>
	public class PooledObject : MonoBehaviour
	{
		/// <summary>
		/// The pool our object belongs to
		/// </summary>
		public ObjectPool Pool;

		public void Free()
		{
			gameObject.SetActive(false);
			// Going back under the pool puts it in the child list again, where Obtain looks for
			// free objects.
			transform.parent = Pool.transform;

			var resetable = GetComponent<IResetable>();
			if (resetable != null)
			{
				resetable.Reset();
			}
		}
	}
}
