/*
 * Drives the car carousel by moving a ScrollRect's horizontal position. Each frame it recounts the
 * active cars in the scroll content. Every two seconds it advances the shown page, reports the
 * page count and index through _onPageChanged, and eases the scroll toward that page. start must
 * run before update, and _onPageChanged must be assigned before the first tick, because pageTimer
 * calls it without a null check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Race;

public class ScrollPage{
	private List<float> _pages = new List<float>();
	private ScrollRect _rect;
	private float _targetHorizontal;

	private int _currentPageIndex = -1;
	private bool _isDrag = false;
    public Action<int,int> _onPageChanged;
	private float _starTime;
	/// <summary>
	/// Lerp factor scaled by deltaTime; at 60 fps each frame closes about 4/60 of the remaining
	/// distance.
	/// </summary>
	private float _smooting = 4;
	private float _pageScale;
	private float _delay = 2;
	public MainView _mainView;
	private Transform _scrollView;

	public void start(){
		Transform trans = _mainView._viewObj.transform;
        _scrollView = trans.Find("BottonBtn/CarsScrollView/ScrollView");
		_rect = _scrollView.GetComponent<ScrollRect>();
		_rect.horizontalNormalizedPosition = 0;
		updatePages();
		_starTime = Time.time;
    }

    public void update(){
		pageTimer();
		updatePages();
		if(!_isDrag && _pages.Count>0){
			_rect.horizontalNormalizedPosition = Mathf.Lerp(_rect.horizontalNormalizedPosition, _targetHorizontal,Time.deltaTime*_smooting);
		}
	}
	private void pageTimer(){
		if(Time.time > _starTime){
			// The index cycles through every page and back to 0; each index maps to its normalized
			// position in _pages.
			if(_pageScale>=_pages.Count){
				_pageScale = 0;
			}
			if(_pages.Count>0){
				_onPageChanged(_pages.Count,(int)_pageScale);
				_targetHorizontal = _pages[(int)_pageScale];
			}
			_pageScale++;
			_starTime = Time.time + _delay;
		}
	}
	private void updatePages(){
		int count = _rect.content.childCount;
		int count1 = 0;
		for(int i=0;i<count;i++){
			if(_rect.content.GetChild(i).gameObject.activeSelf){
				count1++;
			}
        }
		count = count1;
		// The list is rebuilt only when the active count changes and is nonzero. Three cars give
		// 0, 0.5 and 1. One car gives 0, which avoids a divide by zero. Zero cars keep the old
		// list.
		if(_pages.Count != count && count !=0){
			_pages.Clear();
			for (int i = 0; i < count; i++){
				float page = 0;
				if(count != 1){
					page = i/(float)(count-1);					
				}
				_pages.Add(page);
			}
		}
	}
}
