using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts
{
	/// <summary>
	/// ObjectPool is a class which helps you to reuse objects, rather than instantiate/delete when you need them.
	/// This provides a considerable improvement in performance and memory usage.
	/// </summary>
	public class ObjectPool : MonoBehaviour
	{
		/// <summary>
		/// The prefab we want to instantiate
		/// </summary>
		public GameObject Prefab;

		/// <summary>
		/// The number of objects to be preloaded in this pool at startup.
		/// </summary>
		public int Size;

		/// <summary>
		/// The delay between each object initialization (only used when BatchInitialization is ON)
		/// </summary>
		public float BatchInitializationDelay;

		/// <summary>
		/// Set to TRUE if you want to initialize each bach of objects at a certain delay.
		/// </summary>
		public bool BatchInitialization;

		/// <summary>
		/// (When BatchInitializationDelay is ON) the size of the batch of objects to initialize per call.
		/// </summary>
		public int BatchSize;

		/// <summary>
		/// Holds a reference to the GameObjects
		/// </summary>
		readonly IList<GameObject> _gameObjects = new List<GameObject>();

		/// <summary>
		/// Retrieves inactive object from the pool.
		/// </summary>
		public GameObject Obtain(GameObject parent = null)
		{
			GameObject gameObject;
			// Inactive pooled objects are kept as children of the pool, and the first child is
			// handed out.
			if (transform.childCount > 0)
			{
				gameObject = transform.GetChild(0).gameObject;
			}
			else
			{
				// When the pool is empty a new object is created and Size grows to match, so the
				// pool never refuses a request.
				gameObject = Create();
				_gameObjects.Add(gameObject);
				Size = _gameObjects.Count;
			}

			// Reparenting, to the scene's root when no parent is given, takes the object out of
			// the child list, so the same one is not handed out twice.
			gameObject.transform.parent = parent != null ? parent.transform : null;
			if (parent != null)
			{
				gameObject.transform.localPosition = Vector3.zero;
			}
			// The object is activated only after it has been positioned.
			gameObject.SetActive(true);
			return gameObject;
		}

		protected void Awake()
		{
			if (!BatchInitialization)
			{
				Initialize();
			}
			else
			{
				StartCoroutine(BatchInitialize());
			}
		}

		/// <summary>
		/// Initializes the required number of objects
		/// </summary>
		IEnumerator BatchInitialize()
		{
			// Objects are created in batches of BatchSize, one batch per frame after the delay, so
			// startup load is spread out.
			yield return new WaitForSeconds(BatchInitializationDelay);

			while (transform.childCount < Size)
			{
				// Uses the child count rather than a counter, so objects already created or
				// returned count towards Size.
				int remaining = Size - transform.childCount;
				var size = Math.Min(remaining, BatchSize);
				for (int i = 0; i < size; i++)
				{
					_gameObjects.Add(Create());
				}

				// A BatchSize of zero or less creates nothing here, so this loop would never end.
				yield return new WaitForEndOfFrame();
			}
		}

		protected void Initialize()
		{
			for (int i = 0; i < Size; i++)
			{
				_gameObjects.Add(Create());
			}
		}

		/// <summary>
		/// Creation of the pooled object
		/// </summary>
		private GameObject Create()
		{
			// New objects are spawned at the pool's position, parented to it and left inactive
			// until obtained.
			var go = Instantiate(Prefab, transform.position, Quaternion.identity);
			go.transform.parent = transform;
			// The PooledObject component lets the object later find and return to this pool.
			var poolObj = go.AddComponent<PooledObject>();
			poolObj.Pool = this;
			go.SetActive(false);
			return go;
		}
	}
}
