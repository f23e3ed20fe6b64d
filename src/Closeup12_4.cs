/*
 * Breaks a glass panel in four hits. Each hit reported on the glass component hides the next glass
 * part and throws a random burst of shards. The fourth hit takes the baseball bat from the
 * inventory, turns on the pliers' collider and interaction, and hides the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Closeup12_4 : Closeup
{
	public static Closeup12_4 instance;
    public GameObject[] glassParts;
    public GameObject[] mirrorPrefabs;
    public Interactable pliers;
    public GameObject target;
    public GameObject danceMachine;

    private int hitCounter;

    public override void Init ()
	{
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "glass")
        {
            Hit();
        }
    }

    void Hit()
    {
        level.CloseupAction("GlassHit");
        glassParts[hitCounter].SetActive(false);
        PlayBrokenEffect();
        hitCounter++;

        if(hitCounter == 4)
        {
            Inventory.instance.RemoveItemOfType("Level12BaseballBat");
            pliers.GetComponent<Collider2D>().enabled = true;
            pliers.Enable(true);
            target.SetActive(false);
        }

    }

    public void OpenExit()
    {
        danceMachine.SetActive(false);
    }

    void PlayBrokenEffect()
    {
        // Range with int arguments excludes the top value: 4 to 7 shards, prefab index 0 to 5, and
        // velocity -1, 0 or 1, giving spins of -720, 0 or 720.
        int mirrorsCount = UnityEngine.Random.Range(4, 8);

        for (int i = 0; i < mirrorsCount; i++)
        {
            int prefabNumber = UnityEngine.Random.Range(0, 6);
            int randomVelocity = UnityEngine.Random.Range(-1, 2);
            float randomPositionX = UnityEngine.Random.Range(-2f, 2f);
            float randomPositionY = UnityEngine.Random.Range(1, 2.5f);

            Tappable m = Instantiate(mirrorPrefabs[prefabNumber], transform).GetComponent<Tappable>();
            Vector3 finalPosition = m.transform.localPosition;
            finalPosition.x += randomPositionX;
            finalPosition.y += randomPositionY;
            m.topPosition = finalPosition;

            // The fall distance is seven times the upward offset; for example, a shard placed 2 up
            // lands 14 below that, at -12 from the prefab's start.
            finalPosition.y -= Mathf.Abs(randomPositionY) * 7;
            m.bottomPosition = finalPosition;

            m.effectTime = 0.3f;
            m.rotation = randomVelocity * 720;
            m.Rotate = true;
            m.soundId = "none";
            m.soundDropId = "none";
            m.Tap(Tappable.TappableType.Remove);
        }
    }
}
