using UnityEngine;

/// <summary>
/// On GameController.explodeParticle: the burst where the player died.
/// </summary>
public class BloodSpawner : MonoBehaviour {

    public void MakeBoom() {
        transform.position = GameController.gc.character.transform.GetChild(0).position;
        GetComponent<ParticleSystem>().Play();
    }

    public void OnRestart() {
        GetComponent<ParticleSystem>().Stop();
        gameObject.SetActive(false);
    }
}
