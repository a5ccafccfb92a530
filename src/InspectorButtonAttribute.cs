using UnityEngine;

/// <summary>
/// Passed to the InspectorButton attribute, these parameters define the general appearance of
/// all InspectorButton attributed methods on MonoBehaviours.
/// <ul>
/// <li> <b>defaultButtonWidth</b> sets the default width of the button</li>
/// </ul>
/// </summary>

[System.AttributeUsage ( System.AttributeTargets.Field )]
public class InspectorButtonAttribute : PropertyAttribute
{
	public readonly string MethodName;
	private float _buttonWidth = kDefaultButtonWidth;

    /// <summary>
    /// Each attribute copies this when constructed, so changing it affects only attributes created
    /// afterwards.
    /// </summary>
    public static float kDefaultButtonWidth = 200.0f;

    /// <summary>
    /// Call for an inspector button that calls a function named 
    /// 'methodName'.  That function's prototype must be 
    /// void methodName()
    /// 
    /// For example:
    /// <pre>
    /// [InspectorButton("UpdateItemList", ButtonWidth=250)]
    /// public bool resetList;
    /// 
    /// void UpdateItemList()
    /// {
    ///     // do some stuff here...
    /// }
    /// </pre>
    /// </summary>
    /// <param name="MethodName">
    /// Name of the method to call when the button is pressed.
    /// </param>
    public InspectorButtonAttribute ( string MethodName )
    {
        // Only the name is stored; nothing here checks that such a method exists.
        this.MethodName = MethodName;
    }

    /// <summary>
    /// If this is specified to a non-zero positive value, it will
    /// override the default button width.
    /// </summary>
    public float ButtonWidth
    {
        get { return _buttonWidth; }
        // Values are stored as given, with no range check here.
        set { _buttonWidth = value; }
    }
}
