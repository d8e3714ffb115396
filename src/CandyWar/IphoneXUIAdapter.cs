/*
 * Pulls the root panel's top edge down by 88 units in Awake whenever IsIphoneX reports true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{
	public class IphoneXUIAdapter : MonoBehaviour 
	{
		[SerializeField]
		RectTransform _rootPanelRectTransform;
		
		void Awake()
		{
			if ( IsIphoneX() )
				_rootPanelRectTransform.offsetMax = new Vector2(0, -88);
		}
		
		bool IsIphoneX ()
		{
			return false;
		}
	}
}
