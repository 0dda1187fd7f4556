/*
 * Popup showing one artifact's name, icon and description, and freezing the game while open.
 * Enabling it blurs the camera, sets the pause flag and sets time scale to 0. Disabling it removes
 * the blur and restores the time scale.
 */
using UnityEngine;

public class PopArtifact : PopEscapeKey
{
	public GameManager gm;
	public UnityStandardAssets.ImageEffects.Blur cBlur;

	public UILabel txt_title;
	public UILabel txt_desc;
	public UISprite spr_icon;

	private GameData gd = GameData.GetInstance();

    //-------------------------------------------------------------
    private void OnEnable()
	{
		this.SetBlur (true);

        this.gm.isPause = true;
        this.gm.SetTimeScale (0f);
	}

	//-------------------------------------------------------------
	private void OnDisable()
	{
		this.SetBlur (false);
		this.gm.ResetTimeScale ();
	}

	//-------------------------------------------------------------
	public void SetData( int type )
	{
		// type indexes artifactDBList directly, so it must lie within the list.
		ArtifactDB db = this.gd.artifactDBList [type];

		this.gd.SetLabelLanguage (this.txt_title, db.Name, false);
		this.spr_icon.spriteName = db.IconName;
		this.gd.SetLabelLanguage (this.txt_desc, db.Desc, false);
	}

	//-------------------------------------------------------------
	private void SetBlur( bool isEnable )
	{
		if (this.cBlur != null)
			this.cBlur.enabled = isEnable;
	}

	//-------------------------------------------------------------
	public void OnClickYes()
	{
		// This path deactivates directly rather than through Close, so isPause stays set.
		// OnDisable still restores the time scale.
		this.gm.OpenAds();
		this.gameObject.SetActive (false);
	}

	//-------------------------------------------------------------
	public void OnClickNo()
	{
		this.Close ();
	}

	//-----------------------------.--------------------------------
	public override void Close()
	{
		this.gm.isPause = false;
		this.gameObject.SetActive(false);
	}

}
