/*
 * A singleton that keeps one instantiated heart per point of health under corazonPadre:
 * PJ.OnInitPlayer builds maxHP hearts, OnHit removes the last one, OnCollection adds one, and
 * modificarMonedas copies the coin count into the text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UImanager : MonoBehaviour
{
    public List<GameObject> vidas;
    public Transform corazonPadre;
    public GameObject corazonPrefab;
    public Text textElement;

    public static UImanager Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }

        // Subscribed in Awake rather than Start, so the listener is in place before the Start of
        // objects loaded with the scene.
        PJ.OnInitPlayer.AddListener(initPlayer);
    }

    // Start is called before the first frame update
    void Start()
    {
        PJ.OnHit.AddListener(desactivarVidas);
        PJ.OnCollection.AddListener(agregarVida);
    }

    public void initPlayer(int maxHP)
    {
        for (int i = 0; i < maxHP; i++)
        {
            vidas.Add(Instantiate(corazonPrefab, corazonPadre));
        }
    }

    public void desactivarVidas()
    {
        // Destroys the last heart and then drops its entry; with an empty list the index becomes
        // -1 and the call throws.
        Destroy(vidas[vidas.Count - 1]);
        vidas.RemoveAt(vidas.Count - 1);

    }

    public void agregarVida()
    {
        vidas.Add(Instantiate(corazonPrefab, corazonPadre));
    }

    public void modificarMonedas()
    {
        textElement.text = GameManager.Instance.coinsCollected.ToString();
    }
}
