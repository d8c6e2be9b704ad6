using UnityEngine;

namespace CytaVan.UI
{
	/// <summary>
	/// UIView 역할
	/// UIController와 View 를 한방에 다룰수 있는 역할
	/// </summary>
	public class UIView : MonoBehaviour
	{
		protected virtual void OnStart()
		{
		}

		/// <summary>
		/// Unity calls Start and OnDestroy here; subclasses override OnStart and OnReleaseResource
		/// instead of these messages.
		/// </summary>
		void Start()
		{
			OnStart();
		}


		protected virtual void OnReleaseResource()
		{


		}

		void OnDestroy()
		{
			OnReleaseResource();
		}

		/// <param name="model"></param>
		protected virtual void OnApplyModel(object model)
		{

		}

		/// <param name="model"></param>
		public void ApplyModel(object model)
		{
			OnApplyModel(model);
		}
	}

}
