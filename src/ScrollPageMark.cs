/*
 * Keeps a row of indicator toggles in step with the carousel. awake hooks onScrollPageChanged into
 * ScrollPage, and start loads the toggle group and prefab. Both must run before the first page
 * tick, because creating a toggle needs them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Race;

public class ScrollPageMark {
	public ScrollPage _scrollPage;
	public MainView _mainView;
	private List<Toggle> _toggleList = new List<Toggle> ();
	private ToggleGroup _toggleGroup;
	private Toggle _togglePrefab;

	public void awake(){
		_scrollPage._onPageChanged = onScrollPageChanged;
	}

	public void start(){
		_toggleGroup = _mainView._viewObj.transform.Find ("BottonBtn/CarsScrollView/ToggleGroup").GetComponent<ToggleGroup>();
		_togglePrefab = PrefabPool.Instance.getPrefab ("UI/Prefab/MainScene/Views/Toggle").GetComponent<Toggle> ();
	}	
	public void onScrollPageChanged(int pageCount, int currentPageIndex) {
		// The toggle list grows or shrinks to match pageCount, and extra toggles are destroyed
		// from the end.
		if (pageCount != _toggleList.Count) {
			if (pageCount > _toggleList.Count) {
				int count = pageCount - _toggleList.Count;
				for (int i = 0; i < count; i++) {
					_toggleList.Add (createToggle ());
				}
			} else if (pageCount < _toggleList.Count) {
				while (_toggleList.Count > pageCount) {
					Toggle toggle = _toggleList [_toggleList.Count - 1];
					_toggleList.Remove (toggle);
					GameObject.Destroy (toggle.gameObject);
				}
			}
		}
		// currentPageIndex must be below pageCount; a negative index skips the selection.
		if (currentPageIndex >= 0) {
			_toggleList [currentPageIndex].isOn = true;
		}
	}
	private Toggle createToggle() {
		Toggle toggle = GameObject.Instantiate (_togglePrefab);
		// Joining the group makes turning this toggle on switch the other dots off.
		toggle.group = _toggleGroup;
		toggle.gameObject.SetActive (true);
		toggle.transform.SetParent (_toggleGroup.transform);
		// SetParent keeps the world transform, so scale and position are reset to sit in the
		// group's layout at unit size.
		toggle.transform.localScale = Vector3.one;
		toggle.transform.localPosition = Vector3.zero;
		return toggle;
	}
}
