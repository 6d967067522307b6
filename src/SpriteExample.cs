/*
 * Holds a font sheet and template sprites assigned in the inspector, reachable through a static
 * instance set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class SpriteExample : MonoBehaviour
{
    #region Variables

	public FontSheetAsset fontSheetAsset;

    public SuSprite spriteToClone;
    public SuSprite MainAtlasSpriteToClone;
    public SuSprite TitleSpriteToClone;
    public SuSprite FullPictureSpriteToClone;
    private static SpriteExample _instance;


    #endregion


    #region Properties
    public static SpriteExample instance { get { return _instance; } }
    #endregion


    #region Messages

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }


    // Use this for initialization
    IEnumerator Start ()
	{
        return null;
    }

	void SetUVs(int count)
	{
	}

    #endregion
}
