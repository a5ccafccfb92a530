/*
 * Marks this object and every descendant as static, except objects that carry a PropBreakForce
 * component; it is run from an inspector button.
 */
using UnityEngine;

public class SetEverythingToStaticExceptBreakables : MonoBehaviour {
    [InspectorButton("fSetEverythingToStaticExceptBreakables")]
    public bool ToolSetEverythingToStaticExceptBreakables;






    public void fSetEverythingToStaticExceptBreakables () {


        Transform[] trObj = this.gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < trObj.Length; i++)
        {
            var go = trObj[i].gameObject;

            // An object with PropBreakForce is skipped, so its static flag keeps whatever value it
            // already had.
            var breakable = go.GetComponent<PropBreakForce>();

            if (breakable != null)
            {
                continue;
            }

            go.isStatic = true;
        }
	}
	

}
