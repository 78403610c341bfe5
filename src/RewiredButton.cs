/*
 * A menu button whose selection is set by calls. Select and Deselect change its look, either by
 * swapping the Image sprite or by tweening colour through a LeanTweenColor. They also set
 * isSelected and publish the change on the event hub. Click publishes a click, then runs the
 * inspector onClick event. OnEnable caches the components, so it must run before the other
 * methods.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;


public class RewiredButton : MonoBehaviour , IHaveEventHub<RewiredButton,RewiredButtonEventsArgs,RewiredButtonEvents>
{
    public EventHub<RewiredButton, RewiredButtonEventsArgs, RewiredButtonEvents> _eventHub = new EventHub<RewiredButton, RewiredButtonEventsArgs, RewiredButtonEvents>();
    public EventHub<RewiredButton, RewiredButtonEventsArgs, RewiredButtonEvents> EventHub
    {
        get
        {
            return _eventHub;
        }
    }
    public string customTag = string.Empty;

    public bool isSelected { get; private set; }
    public enum ChangeMode
    {
        Color,
        Sprite
    }

    public ChangeMode changeType;

    [Header("Sprite")]
    public Sprite IdleSprite;
    public Sprite SelectedSprite;

    [Header("Color")]
    public Color IdleColor;
    public Color SelectedColor;


    public UnityEngine.Events.UnityEvent onClick;
    Image _currentImage;

    private LeanTweenColor _ltc;

    public Text label;
    #region UNITY_CALLS
    /// <summary>
    /// The LeanTweenColor is fetched only in Color mode, so switching to Color after enabling
    /// leaves it unset until the next enable.
    /// </summary>
    public void OnEnable()
    {
        _currentImage = GetComponent<Image>();
        if(changeType == ChangeMode.Color)
        {
            _ltc = GetComponent<LeanTweenColor>();
        }

    }
    #endregion
    /// <summary>
    /// The Sprite and Color branches are exclusive; the state flag and event follow in either case.
    /// </summary>
    public void Select()
    {
        if(changeType == ChangeMode.Sprite)
        {
            _currentImage.sprite = SelectedSprite;
        }
        else
        if(changeType == ChangeMode.Color)
        {
            _ltc.colorTo = SelectedColor;
            _ltc.TweenColor();
        }

        isSelected = true;
        EventHub.Invoke(this, new RewiredButtonEventsArgs(RewiredButtonEvents.Select));
    }

    public void Deselect()
    {
        if (changeType == ChangeMode.Sprite)
        {
            _currentImage.sprite = IdleSprite;
        }
        else
        if (changeType == ChangeMode.Color)
        {
            _ltc.colorTo = IdleColor;
            _ltc.TweenColor();
        }

        isSelected = false;
        EventHub.Invoke(this, new RewiredButtonEventsArgs(RewiredButtonEvents.Deselect));
    }

    /// <summary>
    /// Hub listeners run before the UnityEvent listeners.
    /// </summary>
    public void Click()
    {
        EventHub.Invoke(this, new RewiredButtonEventsArgs(RewiredButtonEvents.Click));
        onClick.Invoke();
    }

    public void SetLabel(string label)
    {
        this.label.text = label;
    }
}
