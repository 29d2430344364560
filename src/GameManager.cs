using TMPro;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int Coins { get; private set; } = 750; 
    private bool isPaused;
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private AudioClip[] shopperSounds;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private TextMeshProUGUI coinsTextInventory;
    [SerializeField] private TextMeshProUGUI coinsTextShop;
    [SerializeField] private RectTransform ShopPanel;
    [SerializeField] private GameObject Player;
    [SerializeField] private Transform PLayerTransform;
    [SerializeField] private GameObject inventoryUI;
    [SerializeField] private GameObject shopUI;

    private void Start()
    {
        UpdateUI();
    }

    private void Update()
    {
        CheckPauseInput();
        OpenInventory();
        MoveShopPanel();
    }

    private void MoveShopPanel()
    {
        if (Player.transform.position.x >= 0.5)
        {
            // Player x of 0.5 or more puts the panel at anchored x 503, otherwise at 1445.
            ShopPanel.anchoredPosition = new Vector3(503,538);
        }
        else
        {
            ShopPanel.anchoredPosition = new Vector3(1445,538);
        }
    }

    private void CheckPauseInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }

    private void TogglePause()
    {
        // The menu flips its own active state, so it matches isPaused only if it starts hidden.
        isPaused = !isPaused;
        TogglePauseMenu();
        Time.timeScale = isPaused ? 0 : 1;
    }

    private void TogglePauseMenu()
    {
        pauseMenu.SetActive(!pauseMenu.activeSelf);
    }

    public void Buy(int value)
    {
        // Nothing checks the balance here, so a price above Coins leaves it negative.
        Coins -= value;
        UpdateUI();
        audioSource.clip = shopperSounds[1];
        audioSource.Play();
    }

    public void Sell(GameObject item)
    {
        // Every sale pays a flat 75 regardless of the item, which is hidden rather than destroyed.
        Coins += 75;
        item.SetActive(false);
        UpdateUI();
        audioSource.clip = shopperSounds[0];
        audioSource.Play();
    }

    private void OpenInventory()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            inventoryUI.SetActive(!inventoryUI.activeSelf);
            shopUI.SetActive(false);
        }
    }

    public void Equip(GameObject outfit)
    {
        PLayerTransform = Player.transform;
        // Destroy is deferred to the end of the frame, so the old transform's position can still
        // be read below. Player then points at the new instance, which MoveShopPanel follows.
        Destroy(Player);
        Player = Instantiate(outfit);
        Player.transform.position = PLayerTransform.position;
    }

    private void UpdateUI()
    {
        coinsTextShop.text = Coins.ToString();
        coinsTextInventory.text = Coins.ToString();
    }

}
