/*
 * Extension methods that switch the active state of GameObjects, or of the GameObjects holding
 * Images, across a list. Each returns the same list so that calls can be chained.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tayx.Graphy.Utils
{
    public static class ExtensionMethods
    {
        public static List<GameObject> SetAllActive ( this List<GameObject> gameObjects, bool active )
        {
            foreach( GameObject element in gameObjects )
            {
                element.SetActive ( active );
            }
            
            return gameObjects;
        }
        
        public static List<Image> SetOneActive ( this List<Image> images, int active )
        {
            for( int i = 0; i < images.Count; i++ )
            {
                // Only the matching index is enabled. For example, active 2 in a list of four
                // enables index 2 and disables 0, 1 and 3. An out-of-range index disables all of
                // them.
                images[i].gameObject.SetActive ( i == active );
            }
            
            return images;
        }
        
        public static List<Image> SetAllActive ( this List<Image> images, bool active )
        {
            foreach( Image element in images )
            {
                element.gameObject.SetActive ( active );
            }
            
            return images;
        }
    }
}
