/*
 * Base for an entry in the store list. It keeps the entry's data, reports clicks to the store
 * controller, and switches between the locked and unlocked looks and the selected and unselected
 * looks. Subclasses override Init and RefreshUnlockProgress to fill in the icon and the progress
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar {
public class ProductItem : MonoBehaviour
{
    [SerializeField]
    private Image _background;

    [SerializeField]
    protected Image _icon1;

    [SerializeField]
    private Image _selected;

    [SerializeField]
    protected Slider _unlockProgressSlider;

    [SerializeField]
    protected Image _lockImage;

    [SerializeField]
    protected GameObject _redPoint;


    [SerializeField]
    private Color _selectColor;

    [SerializeField]
    private Color _unSelectColor;

    [SerializeField]
    private GoTweenLocalScaleAnimation _scaleAnimation;

    private GoTween _scaleToOneTween;

    public object data;

    public StoreController storeController;

    public virtual void Init(object data) {
        this.data = data;
    }

    public virtual void OnClicked() {
        if (_redPoint != null) {
            _redPoint.SetActive(false);
        }
        // storeController must be assigned before the first click.
        storeController.OnItemClicked(this);
    }

    public virtual void Unlock() {
        _unlockProgressSlider.gameObject.SetActive(false);
        _lockImage.gameObject.SetActive(false);
    }

    public virtual void Lock() {
        _unlockProgressSlider.gameObject.SetActive(true);
        _lockImage.gameObject.SetActive(true);
    }

    public virtual void Selected() {
        // Destroys any scale-back tween left from UnSelected so it does not fight the scale
        // animation being enabled.
        if (_scaleToOneTween != null) {
            _scaleToOneTween.destroy();
            _scaleToOneTween = null;
        }

        _background.color = _selectColor;
        _selected.gameObject.SetActive(true);
        _scaleAnimation.enabled = true;
    }

    public virtual void UnSelected() {
        _background.color = _unSelectColor;

        _selected.gameObject.SetActive(false);
        _scaleAnimation.enabled = false;
        // With the animation off, the scale is tweened back to one over 0.4 s; Selected destroys
        // this tween if it is called first.
        _scaleToOneTween = Go.to(_scaleAnimation.transform, 0.4f, new GoTweenConfig().scale(Vector3.one));
    }

    protected virtual void RefreshUnlockProgress()
    { }
}
}
