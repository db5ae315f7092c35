/*
 * Lays out pages side by side, pageWidth apart, under a scroll view and builds one pager indicator
 * per page. While no finger is down, Update eases the scroll view toward the selected page. The
 * page can be chosen by a fast swipe, by releasing a drag nearer a neighbouring page, or by
 * clicking a pager, and all three go through ChangePage, which also recolours the pagers. The
 * changedIndex flag allows only one page change per finger press; OnFingerDown and OnPagerClicked
 * clear it. Swipe events are received only while the component is enabled.
 */
using UnityEngine;

[System.Serializable]
public class YRCarruselView : SelreriaGUI {
	public GameObject pagerPrefab;
	public GameObject scrollView;
	public GameObject pagerPanel;
	public YRCarruselPanel[] pages;
	public YRCarruselPager[] pagers;

	[System.NonSerialized]
	static public float damping = 4;
	[System.NonSerialized]
	static public float swipeTh = 50;
	public int pageWidth;
	public bool recieveSwipe = false;
	
	int currentIndex;
	bool fingerDown;
	bool changedIndex;

	virtual public void SetCarruselPanels(GameObject[] pages_) {
		pages = new YRCarruselPanel[pages_.Length];
		for (var i = 0; i < pages_.Length; i++) {
			AddToParent(scrollView, pages_[i]);
			pages[i] = pages_[i].GetComponent(typeof(YRCarruselPanel)) as YRCarruselPanel;			
		}
		Init();
	}   
	
	override public void Awake() {
		// With no pages the view disables itself; Init re-enables it, and that enable is what
		// subscribes the swipe handler.
		if (pages.Length != 0) Init();
		else this.enabled = false;
	}
	
	virtual public void Init() {
		for (var i = 0; i < pages.Length; i++) {
			var x = i * pageWidth;
			var pos = pages[i].gameObject.transform.localPosition;
			pos.x = x;
			pages[i].gameObject.transform.localPosition = pos;
			pages[i].SetCarruselView(this);
		}
		if (pagers.Length == 0) {
			pagers = new YRCarruselPager[pages.Length];
			var pagerPrefabWidth = (int)(pagerPrefab.collider as BoxCollider).size.x;
			// Pagers are one width apart plus a fifth of a width, and beginX is half the span
			// between the first and last centres, so the row is centred on 0. For a width of 20
			// and 3 pages, beginX is (40 + 8) / 2 = 24, giving x positions of -24, 0 and 24.
			var beginX = (pagerPrefabWidth * (pages.Length - 1) + pagerPrefabWidth / 5 * (pages.Length - 1)) / 2;
			for (var i = 0; i < pages.Length; i++) {
				var pager = InstantiateToParent(pagerPanel, pagerPrefab);
				var px = -beginX + (pagerPrefabWidth + pagerPrefabWidth / 5) * i;
				var ppos = pager.transform.localPosition;
				ppos.x = px;
				pager.transform.localPosition = ppos;
				pagers[i] = pager.GetComponent(typeof(YRCarruselPager)) as YRCarruselPager;
			}
		}
		
		for (var i = 0; i < pagers.Length; i++) {
			pagers[i].target = gameObject;
			pagers[i].SetIndex(i);
			// Only the current pager keeps its prefab colour; every other pager starts gray.
			if (currentIndex != i) pagers[i].ChangeColor(Color.gray);
		}

		this.enabled = true;
	}
	
	virtual public void Update() {
		if (!fingerDown) {
			// The target is the negated page position, so the selected page ends up at the scroll
			// view's origin. Each frame the view closes a damping * deltaTime fraction of the
			// remaining gap.
			scrollView.transform.localPosition = Vector3.Lerp(scrollView.transform.localPosition, -pages[currentIndex].transform.localPosition, damping * Time.deltaTime);
		}
	}

	virtual public int GetCurrentIndex() {
		return currentIndex;
	}
	
	virtual public void OnEnable() {
		FingerGestures.OnFingerSwipe += OnFingerSwipe;
		recieveSwipe = true;
	}
	
	virtual public void OnDisable() {
		FingerGestures.OnFingerSwipe -= OnFingerSwipe;
		recieveSwipe = false;
	}
	
	virtual public void OnFingerDown() {
		fingerDown = true;
		changedIndex = false;
	}
	
	virtual public void OnFingerUp() {
		fingerDown = false;
		// Finds which page lies closest to the visible offset: the current page or one of its two
		// neighbours. At either end the missing neighbour gets Infinity, so a drag never moves
		// past the first or last page, and a release moves at most one page.
		var distance = Vector3.Distance(pages[currentIndex].transform.localPosition, -scrollView.transform.localPosition);
		float leftDistance;
		if (currentIndex > 0) leftDistance = Vector3.Distance(pages[currentIndex - 1].transform.localPosition, -scrollView.transform.localPosition);
		else leftDistance = Mathf.Infinity;
		float rightDistance;
		if (currentIndex < pages.Length - 1) rightDistance = Vector3.Distance(pages[currentIndex + 1].transform.localPosition, -scrollView.transform.localPosition);
		else rightDistance = Mathf.Infinity;
		if (distance > leftDistance) ChangePage(currentIndex - 1);
		else if (distance > rightDistance) ChangePage(currentIndex + 1);
	}
	
	virtual public void OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity) {
		if (!recieveSwipe) return;
		// Swipes slower than swipeTh are ignored. A right swipe goes back to the previous page and
		// a left swipe goes on to the next one.
		if (velocity > swipeTh) {
			if (direction == FingerGestures.SwipeDirection.Right && currentIndex > 0) {
				ChangePage(currentIndex - 1);
			} else if (direction == FingerGestures.SwipeDirection.Left && currentIndex < pages.Length - 1) {
				ChangePage(currentIndex + 1);
			}
		}
	}
	
	virtual public void ChangePage(int index) {
		// A second change in the same finger press is dropped, so a swipe and the release that
		// follows it cannot both move the page.
		if (changedIndex) return;
		pagers[currentIndex].ChangeColor(Color.gray);
		currentIndex = index;
		pagers[currentIndex].ChangeColor(Color.white);
		changedIndex = true;
	}
	
	virtual public void OnPagerClicked(int index) {
		// The guard is cleared first, so a pager click always takes effect even if a swipe already
		// changed the page.
		changedIndex = false;
		ChangePage(index);
	}
}
