/*
 * Holds safe-area display settings: the selected SafeAreaDefinition, a colour, action and title
 * rectangles, and visibility and name flags. The component also runs in edit mode.
 */
using UnityEngine;

namespace SafeArea
{
    [ExecuteInEditMode]
    public class SafeAreaGame : MonoBehaviour
    {
        private Color   m_Color;
        private Rect    m_ActionSafeArea;
        private Rect    m_TitleSafeArea;
        private SafeAreaDefinition m_SafeArea;
        private bool    m_Visible;
        private bool    m_ShowAreaName;

         // ------------------------------------------------------------------ //
        public SafeAreaDefinition CurrentSafeArea
        {
            get { return m_SafeArea; }
            set { m_SafeArea = value; }
        }
        
        // ------------------------------------------------------------------ //
        public bool Visible
        {
            set { m_Visible = value; }
        }
        
        // ------------------------------------------------------------------ //
        public bool ShowAreaName
        {
            set { m_ShowAreaName = value; }
        }

       
    }
}
