/*
 * Each frame turns the player's Bounce peak height into a 0 to 1 fraction between MinHeight and
 * MaxHeight. That fraction sets the skybox material's tint alpha and blends the light and fog
 * colors between their two settings.
 */
using UnityEngine;

public class SkyboxFade : MonoBehaviour {
    public float MinHeight = 0.0f;
    public float MaxHeight = 0.0f;
    public Color LightColor0 = Color.white;
    public Color LightColor1 = Color.white;
    public Light LightComponent = null;
    public Color FogColor0 = Color.white;
    public Color FogColor1 = Color.white;

	void Start () {
	}
	
	void Update () {
        GameObject player = Master.Instance.Player;
        Bounce bounce = player.GetComponent<Bounce>();
        float playerHeight = bounce.PeakHeight;

        // Percent of world that is not land
        float percent = Mathf.Clamp01((playerHeight - MinHeight) / (MaxHeight - MinHeight));

        //! Set skybox brightness
        Color tintColor = GetComponent<Renderer>().material.GetColor("_Tint");
        // Example: MinHeight 0, MaxHeight 100 and a peak of 25 give 0.25, so the tint alpha is
        // 0.25 and the light and fog move a quarter of the way toward their second colors.
        tintColor.a = percent;
        GetComponent<Renderer>().material.SetColor("_Tint", tintColor);

        //! Set light color
        Color lightColor = Color.Lerp(LightColor0, LightColor1, percent);
        LightComponent.color = lightColor;

        //! Set fog color
        Color fogColor = Color.Lerp(FogColor0, FogColor1, percent);
        RenderSettings.fogColor = fogColor;
	}
}
