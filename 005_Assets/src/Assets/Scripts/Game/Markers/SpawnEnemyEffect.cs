using UnityEngine;

public class SpawnEnemyEffect : MonoBehaviour
{
    public GameObject _groundEffect;

    // Use this for initialization
    void Start()
    {
        SoundEffects soundEffects = GetComponent<SoundEffects>();
        if (soundEffects != null)
        {
            soundEffects.PlaySFX("SpawnSFX");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DestroyEffect()
    {
        if (_groundEffect.renderer.material.HasProperty("_TintColor"))
        {

            Invoke("FadeOutEffect", 1f);
        }
        else
        {
            Destroy(gameObject, 1.2f);
        }
    }

    private void FadeOutEffect()
    {
        Color matColor = _groundEffect.renderer.material.GetColor("_TintColor");//get the color of the material

        if (matColor.a > 0)
        {
            matColor.a -= 0.10f; //fade out alpha of the material
            _groundEffect.renderer.material.SetColor("_TintColor", matColor);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        Invoke("FadeOutEffect", Time.deltaTime);

    }
}
