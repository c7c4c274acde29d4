/*
 * Test scene that spawns panda and ball prefabs on demand and shows running counts. Pandas appear
 * at a random height between the down and up markers, on the panda spawn point's x and z. Balls
 * appear at a random x between left and right, on the ball spawn point's y and z. Every spawn
 * updates the text from the two counters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SVGTestTwo : MonoBehaviour
{
	public GameObject pandaprefab;
	public GameObject ballprefab;

	public Transform pandaspawnPoint;
	public Transform ballspawnPoint;

	public Transform left;
	public Transform right;
	public Transform up;
	public Transform down;

	private List<GameObject> pandas = new List<GameObject>();

	public Text text;

	private int pandacount;
	private int ballcount;

	public void Start()
	{
		UpdateText();
	}

	public void Spawn10Panda()
	{
		for (int i = 0; i < 10; i++)
		{
			SpawnPanda();
		}
	}

	public void Spawn10Balls()
	{
		for (int i = 0; i < 10; i++)
		{
			SpawnBall();
		}
	}

	public void SpawnPanda()
	{
		GameObject go = Instantiate(pandaprefab);

		float randompos;

		randompos = Random.Range(down.position.y, up.position.y);

		go.transform.position = new Vector3(pandaspawnPoint.position.x, randompos, pandaspawnPoint.position.z);

		pandas.Add(go);

        pandacount++;

        UpdateText();
	}

	public void SpawnBall()
	{
		GameObject go = Instantiate(ballprefab);

		float randompos;

		randompos = Random.Range(left.position.x,right.position.x);

		go.transform.position = new Vector3(randompos, ballspawnPoint.position.y, ballspawnPoint.position.z);

		pandas.Add(go);

        ballcount++;

        UpdateText();
    }

    private void UpdateText()
    {
        // Example: 2 pandas and 3 balls give an svg count of 3 + 2·10 = 23 and a vertex count of
        // 3·163 + 2·564 = 1617.
        text.text = "Total panda's : " + pandacount + "\n" + "Total balls : " + ballcount + "\n" + "Total svg count : " + ((ballcount + pandacount * 10)) + "\n" + "Total vertices count : " + (ballcount * 163 + pandacount * 564);
    }
}
