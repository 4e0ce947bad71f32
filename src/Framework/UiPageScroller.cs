/*
 * Slides a panel horizontally between pages. Next and Back move the page index with wraparound.
 * Update eases the position pageWidth per page to the left and shifts the UIPanel clip offset the
 * opposite way.
 */
using UnityEngine;

namespace Framework {
public class UIPageScroller : MonoBehaviour {

	public float _pageWidth = 800;
	public int _numPage = 3;

	private int _currentPage = 0;
	Vector3 _initialPos = new Vector3();
	Vector2 _initialClip = new Vector2();
	UIPanel _uiPanal;

	public void Next(){
		_currentPage = (_currentPage + 1) % _numPage;
	}
	public void Back(){
		// Adding _numPage before the modulo makes Back from page 0 land on the last page; with 3
		// pages, (0-1+3)%3 = 2.
		_currentPage = (_currentPage - 1 + _numPage) % _numPage;
	}

	void Awake(){
		_initialPos = transform.localPosition;
		_uiPanal = GetComponent<UIPanel>();
		if(_uiPanal){
			_initialClip = _uiPanal.clipOffset;
		}
	}

	void Update(){
		transform.localPosition = Vector3.Lerp(transform.localPosition, _initialPos + new Vector3( - _pageWidth * _currentPage ,0,0),0.1f);
		if(_uiPanal){
			_uiPanal.clipOffset = Vector2.Lerp(_uiPanal.clipOffset, _initialClip + new Vector2(_pageWidth * _currentPage, 0 ),0.1f);
		}
	}
}
}
