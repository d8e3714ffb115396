/*
 * Tracks an enemy's remaining value. Start copies originalValue, which the spawner sets before
 * Start runs, into _value. Each OnHit subtracts the fire power, clamped at zero, adds the amount
 * actually removed to the session score, and raises onValueChanged. When the value reaches zero it
 * raises the static onValueHitZero, which EnemyManager handles by splitting or destroying the
 * enemy. The label shows the value on a background sized to the text and flashes for half a second
 * after each hit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace CandyWar
{
  public class EnemyValue : MonoBehaviour
  {
    public long originalValue;
    [SerializeField] private GameObject _canvas;
    [SerializeField] private Text _valueText;
    [SerializeField] private RectTransform _blackValueBgTrans;
    [SerializeField] private RectTransform _whileValueBgTrans;
    [SerializeField] private float _margin = 50.0f;
    [SerializeField] private Color _color1;
    [SerializeField] private Color _color2;
    private long _value;
    private float _progress;
    private bool _hited;
    public static event Action<GameObject> onValueHitZero;
    public event Action<long> onValueChanged;
    public long currentValue
    {
      get { return _value; }
    }
    public long valueLoss
    {
      get { return originalValue - _value; }
    }

    public void OnHit(int firePower)
    {
      // Hits after zero are ignored, so onValueHitZero fires once per enemy.
      if (_value <= 0)
        return;
      
      _hited = true;
      
      var oldValue = _value;
      _value -= (firePower);
      _value = _value < 0 ? 0 : _value;

      // Only the value actually removed counts toward the score: a value of 3 hit with power 10
      // adds 3.
      var diff = oldValue - _value;
      SessionStats.instance.IncreaseScore(diff);
      
      if (onValueChanged != null)
        onValueChanged(_value);

      if (_value <= 0 && onValueHitZero != null)
      {
        onValueHitZero(this.gameObject);
      }

      ShowValue();
      StartValueEffect();
    }

    void Start()
    {
      _value = originalValue;
      ShowValue(); 
    }

    private void ShowValue()
    {
      if (_valueText == null)
        return;
      
      _valueText.text = _value.ToBriefNumber();
      var valueLength = _valueText.text.CalculateTextLength(_valueText.font, _valueText.fontSize, _valueText.fontStyle);
      var diff = _blackValueBgTrans.sizeDelta;
      diff.x = valueLength + _margin;
      _blackValueBgTrans.sizeDelta = diff;
      _whileValueBgTrans.sizeDelta = diff;
    }
    
    public void HideValue()
    {
      if (_canvas == null)
        return;
      _canvas.SetActive(false);
    }
    
    private void StartValueEffect()
    {
      _progress = 0.0f;
    }

    private void Update()
    {
      if (_valueText != null && _hited)
      {
        // The flash lasts half a second, and t wraps twice within it, so the text ramps from color
        // 1 to color 2 two times before it resets.
        _progress += Time.deltaTime * 2;
        float t = Mod((_progress * 2), 1.0f);
        _valueText.color = Color.Lerp(_color1, _color2, t);
        if(_progress >= 1.0f)
        {
          _hited = false;
          _valueText.color = _color1;
        }
      }
    }

    public static float Mod(float input, float range)
    {
      // Wraps negatives into the range: Mod(-0.25, 1) is 0.75.
      var val = input % range;
      return val >= 0 ? val : val + range;
    }
  }
}
