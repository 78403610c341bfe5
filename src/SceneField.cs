/*
 * Stores a scene asset with its name so the name can stand in as a string through the implicit
 * conversion.
 */
using UnityEngine;

[System.Serializable]
public class SceneField
{
    [SerializeField]
    private Object m_SceneAsset;
    [SerializeField]
    private string m_SceneName = "";

    public string SceneName
    {
        get
        {
            return m_SceneName;
        }
    }

    /// <summary>
    /// Dzieki temu mozna uzywac tego po prostu jako stringa
    /// </summary>
    /// <param name="sceneField"></param>
    public static implicit operator string(SceneField sceneField)
    {
        return sceneField.SceneName;
    }

    public bool Validate()
    {
        // Example: a stored name of Level1 with an asset named Level2 logs a warning, sets the
        // name to Level2 and returns true.
        if (m_SceneAsset != null && m_SceneName != m_SceneAsset.name)
        {
            Debug.LogWarning("Scena z inna nazwa " + m_SceneName + " vs " + m_SceneAsset.name);
            m_SceneName = m_SceneAsset.name;
            return true;
        }
        return false;
    }
}
