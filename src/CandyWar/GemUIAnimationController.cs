/*
 * Base for gem-linked UI effects. It finds the GemUIAnimationPanel transform once and shares it
 * with all subclasses through a static field. It also gives them helpers to instantiate under that
 * panel and to align objects with the gem's screen position.
 */
using UnityEngine;

namespace CandyWar
{
	public abstract class GemUIAnimationController: MonoBehaviour 
	{

		[SerializeField]
		protected Gem _gem;

		protected static Transform s_parentUI;

		protected Color _color;

		void Start()
		{
			// CreateUIObject parents to this transform, so Play needs a Start to have run first.
			if( s_parentUI == null )
			{
				s_parentUI = GameObject.Find("GemUIAnimationPanel").transform;
			}
		}

		protected GameObject CreateUIObject( GameObject prefab){ 
			return Instantiate( prefab, s_parentUI ) ;
		}

		public abstract void Play();

		protected void AlignObjectWithGem( Transform targetObject )
		{
			targetObject.position =  Camera.main.WorldToScreenPoint(_gem.transform.position);
		}

		protected Color GetGemColor()
		{
			return GemSettings.current.GetColorForValue(_gem.value);
		}
	}
}
