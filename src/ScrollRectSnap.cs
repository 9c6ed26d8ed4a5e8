/*
 * Snaps a horizontally scrolled row of level buttons to the button nearest the center marker.
 * Start places the panel at the highest unlocked scene. Each Update disables locked buttons,
 * measures each button's world x distance from center, and, while no drag is active, lerps the
 * panel toward the nearest button and sets the title to its mission label. StartDrag and EndDrag,
 * wired to drag events, switch that snapping off and on and reset its speed and title flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollRectSnap : MonoBehaviour {

	public RectTransform panel;
	public Button[] bttn;
	public RectTransform center;
	public Text title;
	/// <summary>
	/// startBttn is replaced in Start by GameController's top unlocked scene.
	/// </summary>
	private int bttnLenght, startBttn = 3;
	public float [] distance, distReposition;
	/// <summary>
	/// True between StartDrag and EndDrag; snapping is skipped while it is set.
	/// </summary>
	private bool dragging = false;
	private int bttnDistance, minButtonNum;
	/// <summary>
	/// Makes the title change once per snap; StartDrag clears it.
	/// </summary>
	private bool messageSend;
	/// <summary>
	/// Seven entries indexed by the nearest button, so minButtonNum must stay below 7.
	/// </summary>
	private	string[] label = new string[]{"Mission One","Mission Two","Mission Three","Mission Four","Mission Five","Mission Six","Mission Seven"};
	/// <summary>
	/// Lerp rate per second; LerpToBttn raises it to 35 near the target and StartDrag sets it back
	/// to 5.
	/// </summary>
	private float lerpSpeed = 5f;

	public Sprite [] loadingImages;
	public GameObject buttonPanel;
	public GameObject loadingPanel;
	// Use this for initialization
	void Start () 
	{
		startBttn = GameController.GC.topUnlockedScene();
		bttnLenght = bttn.Length;
		distance = new float[bttnLenght];
		distReposition = new float[bttnLenght];


		// Calcu bttn Distance
		bttnDistance = (int)Mathf.Abs (bttn [1].GetComponent<RectTransform> ().anchoredPosition.x - bttn [0].GetComponent<RectTransform> ().anchoredPosition.x);

		// Buttons are taken as 500 units apart: startBttn 3 puts the panel at x = -1000 so the
		// third button sits at the start position.
		panel.anchoredPosition = new Vector2 ((startBttn - 1) * -500, 0);

		// Title Init
		title.text = "Select Level";

		loadingPanel.SetActive (false);
	}

	void Update () {

		//Lock level according to status
		for (int i = 0; i < bttn.Length; i++) {
			// Buttons are only ever disabled here, never enabled, so a level unlocked during the
			// scene stays locked on screen.
			if(GameController.GC.levelStatus[i] == false)
				bttn[i].interactable = false;
		}

		//Calcualte distance
		for (int i = 0; i < bttn.Length; i++) 
		{
			distReposition[i] = center.GetComponent<RectTransform> ().position.x-bttn [i].GetComponent<RectTransform> ().position.x;
			distance [i] = Mathf.Abs (distReposition [i]);

			if(distReposition[i] > 800)
			{
				float currX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
				float currY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

				Vector2 newAnchoredPos = new Vector2(currX, currY);
				bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
			}

			if(distReposition[i] < -800)
			{
				float currX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
				float currY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

				Vector2 newAnchoredPos = new Vector2(currX, currY);
				bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
			}


		}

		// On equal distances the loop below keeps the last matching index.
		float minDistance = Mathf.Min(distance);

		for (int i = 0; i < bttn.Length; i++)
		{
			if(minDistance == distance[i])
			{
				minButtonNum = i;
			}
		}

		if(!dragging)
		{
			// Moving the panel to minus the button's anchored x brings that button to the panel
			// origin.
			LerpToBttn(-(int)bttn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
		}
	}

	void LerpToBttn(int position)
	{
		// Moves a fraction deltaTime × lerpSpeed of the gap each frame: from -900 to -1000 with
		// deltaTime 0.02 and speed 5, t is 0.1 and newX is -910.
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * lerpSpeed);

		// Within 30 units the speed jumps to 35, so the last part of the snap finishes quickly
		// instead of easing on.
		if (Mathf.Abs (position - newX) < 30)
		{
			lerpSpeed = 35;
		}

		// The band is compared on absolute values, from 20 units short to 1 unit past the target,
		// so a title appears near the end of the snap.
		if(Mathf.Abs(newX) >= Mathf.Abs(position)-20 && Mathf.Abs(newX) <= Mathf.Abs(position)+1)
		{
			if(messageSend == false)
			{
				messageSend = true;
			    title.text = label[minButtonNum];

			}

		}
		
		// Only x changes; y is kept from the panel.
		Vector2 newPosition= new Vector2(newX,panel.anchoredPosition.y);
		
		panel.anchoredPosition = (newPosition);
	}

	public void StartDrag ()
	{
		messageSend = false;
		lerpSpeed = 5;
		dragging = true ;
	}
	
	public void EndDrag ()
	{
		dragging = false ;
	}
	
	/// <summary>
	/// index must be within loadingImages; the button row is hidden while the loading image shows.
	/// </summary>
	public void showLoadingImage(int index)
	{
		loadingPanel.GetComponent<UnityEngine.UI.Image>().sprite = loadingImages[index];
		buttonPanel.SetActive (false);
		loadingPanel.SetActive (true);
	}
}
