/*
 * Runs the shopkeeper, who plays a greeting clip half a second after start, scaled time, so a
 * pause delays it. A trigger tagged Player shows the dialog box and allows shopping. Pressing E
 * then toggles the shop. Leaving the trigger hides both the dialog and the shop. canShop is the
 * only state linking the trigger callbacks to the E key handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopOwner : MonoBehaviour
{
    [SerializeField] private AudioClip shopperSound;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private BoxCollider2D collider;
    [SerializeField] private GameObject dialogBox;
    [SerializeField] private GameObject inventoryUI;
    [SerializeField] private GameObject shopUI;
    private bool canShop = false;

    private void Start()
    {
        StartCoroutine(Welcome());
    }

    private void Update()
    {
        OpenShop();
    }

    private IEnumerator Welcome()
    {
        yield return new WaitForSeconds(0.5f);
        audioSource.clip = shopperSound;
        audioSource.Play();
    }

    private void OpenShop()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Outside the trigger E does not open the shop, but it still closes the inventory.
            if (canShop) ToggleShopUI(!shopUI.activeSelf);
            inventoryUI.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ToggleDialogBox();
            canShop = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ToggleDialogBox(false);
            canShop = false;
            ToggleShopUI(false);
        }

    }

    private void ToggleShopUI(bool state = true)
    {
        shopUI.SetActive(state);
    }

    private void ToggleDialogBox(bool state = true)
    {
        dialogBox.SetActive(state);
    }
}
