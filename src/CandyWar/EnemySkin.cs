/*
 * Puts a skin prefab under the enemy and tints every renderer material with the theme color for
 * the enemy's value, retinting on each EnemyValue.onValueChanged. Init must run before Start,
 * since Start colors the renderers that Init collects; EnemyManager calls Init right after
 * Instantiate.
 */
using UnityEngine;

namespace CandyWar
{
  public class EnemySkin : MonoBehaviour
  {
    public GameObject skinPrefab;
    private Renderer[] _skinRenderers;
    
    private void Start()
    {
      var valueComp = GetComponent<EnemyValue>();
      OnValueChanged(valueComp.originalValue);
      valueComp.onValueChanged += OnValueChanged;
    }

    private void OnDestroy()
    {
      var valueComp = GetComponent<EnemyValue>();
      valueComp.onValueChanged -= OnValueChanged;
      // The material copies made by SetSkinColor go with the enemy.
      foreach (var renderer in _skinRenderers)
        foreach (var m in renderer.materials)
          Destroy(m);
    }

    public void Init(GameObject skin, bool worldPositionStays = true)
    {
      skinPrefab = skin;
      var instance = GameObject.Instantiate(skinPrefab);
      instance.transform.SetParent(transform, worldPositionStays);
      // With world position not kept and local position zeroed, the skin sits at the enemy's
      // origin.
      if (!worldPositionStays)
        instance.transform.localPosition = Vector3.zero;
      _skinRenderers = instance.GetComponentsInChildren<Renderer>();
    }
    
    private void OnValueChanged(long value)
    {
      SetSkinColor(GetColor(value));
    }

    private void SetSkinColor(Color color)
    {
      foreach(var renderer in _skinRenderers)
      {
        foreach(var m in renderer.materials)
        {
          // Materials without a _Color property are left untouched.
          if(m.HasProperty("_Color"))
          {
            m.color = color;
          }
        }
      }
    }

    private static Color GetColor(float value)
    {
      return Theme.current.GetEnemyColorForValue(value);
    }
  }
}
