/*
 * Base for a world-space scrolling list that shows Count data rows through a small reusable pool
 * of TItem objects. UpdateScrollableArea sizes a BoxCollider to the visible rectangle and creates
 * or destroys pool items so they cover its height. Touch events from InputManager move a single
 * scroll offset through Move, which clamps it. OnUpdateItemPosition then lays out the pool and
 * hands each visible item its data index through OnItemChanged. Update plays out swipe momentum
 * after release and, when _fixedScroll is set, eases the offset onto a whole-item position.
 * Subclasses supply Count and OnItemChanged.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Input;

namespace CytaVan.UI.View.ScrollView
{
	public abstract class ScrollViewController<TItem> : UIController<UIView>
		where TItem : MonoBehaviour
	{
		/// <summary>
		/// 정렬
		/// </summary>
		[SerializeField]
		private Alignment _alignment;
		/// <summary>
		/// 보여질 폭의 넓이
		/// </summary>
		[SerializeField]
		private float _visibleWidth;
		/// <summary>
		/// 보여질 높이
		/// </summary>
		[SerializeField]
		private float _visibleHeigh;
		/// <summary>
		/// 아이템 폭의 크기
		/// </summary>
		[SerializeField]
		private float _itemWidth = 0.25f;
		/// <summary>
		/// 아이템 높이
		/// </summary>
		[SerializeField]
		private float _itemHeight = 0.25f;
		/// <summary>
		/// 방향
		/// </summary>
		[SerializeField]
		private ScrollDirection _scrollDirection;
		/// <summary>
		/// 화면상의 위치를 체크하기 위한 카메라
		/// 메인 카메라 설정
		/// </summary>
		[SerializeField]
		private UnityEngine.Camera _camera;
		/// <summary>
		/// 아이템 프리팹
		/// </summary>
		[SerializeField]
		private GameObject _itemPrefab;

		/// <summary>
		/// When true, scrolling settles on a multiple of _itemHeight after the finger is lifted.
		/// </summary>
		[SerializeField]
		private bool _fixedScroll;
		/// <summary>
		/// 스크롤 할당이 가능한 영역
		/// </summary>
		private BoxCollider _scrollableArea;
		/// <summary>
		/// Set only by a touch that starts on _scrollableArea. While it is true, Update leaves the
		/// offset to the drag.
		/// </summary>
		private bool _isPressed;
		private Vector3 _lastPosition;
		private float _currentOffset;
		/// <summary>
		/// World-space drag delta from the most recent OnMove, used for momentum on the following
		/// move.
		/// </summary>
		private float _lastOffset;
		private float _swipeForce;
		/// <summary>
		/// SmoothDamp state shared by momentum decay and snapping in Update.
		/// </summary>
		private float _swipeVelocity;
		private List<TItem> _items;
		/// <summary>
		/// 수량
		/// </summary>
		protected abstract int Count { get; }
		/// <summary>
		/// 콜백 아이템 
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="index">Index.</param>
		protected abstract void OnItemChanged(TItem item, int index);
		/// <summary>
		/// 인덱스
		/// </summary>
		private int _currentIndex;
		/// <summary>
		/// 인덱스 셋팅
		/// </summary>
		public int CurrentIndex
		{
			get { return _currentIndex; }
			set
			{
				_currentIndex = value;
				// Number of whole rows that fit. Example: a height of 1.0 and an item height of
				// 0.25 give 4, so with a Count of 10 the largest index is 6.
				int indexMax = (int)(_visibleHeigh / _itemHeight);

				if (_currentIndex > Count - indexMax)
				{
					_currentIndex = Count - indexMax;
				}

				// This lower clamp runs last, so when Count is below the visible row count the
				// index ends at 0 rather than a negative number.
				if (_currentIndex < 0)
				{
					_currentIndex = 0;
				}
			}
		}
		/// <summary>
		/// 생성시 호출
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();
			/// 아이템 생성
			_items = new List<TItem>();

			if (_camera == null)
			{
				_camera = UnityEngine.Camera.main;
			}

			// Falls back to the first enabled camera. If there is none, OnTouchStart ignores
			// touches and the list cannot be dragged.
			if (_camera == null && UnityEngine.Camera.allCamerasCount > 0)
			{
				_camera = UnityEngine.Camera.allCameras[0];
			}
			/// 콜리더 정렬 
			_scrollableArea = gameObject.AddComponent<BoxCollider>();
			// Must run after _items and _scrollableArea exist, because it fills the pool and sizes
			// the collider.
			UpdateScrollableArea();
			/// 스크롤 초기값 삽입
			_currentOffset = 0;
			_currentIndex = 0;
			_isPressed = false;
		}
		/// <summary>
		/// 인스턴스에서 펑션 실행 활성화시 호출
		/// </summary>
		protected override void _OnEnable()
		{
			DonDestroyMonoSingleton<InputManager>.Instance.OnTouchStart += OnTouchStart;
			DonDestroyMonoSingleton<InputManager>.Instance.OnTouch += OnMove;
			DonDestroyMonoSingleton<InputManager>.Instance.OnTouchEnd += OnTouchEnd;
		}
		/// <summary>
		/// 인스턴스에서 펑션 실행 비활성화
		/// </summary>
		protected override void _OnDisable()
		{
			// If the InputManager instance is null when this is disabled, unsubscribing is
			// skipped.
			if (DonDestroyMonoSingleton<InputManager>.Instance == null)
			{
				return;
			}
			DonDestroyMonoSingleton<InputManager>.Instance.OnTouchStart -= OnTouchStart;
			DonDestroyMonoSingleton<InputManager>.Instance.OnTouch -= OnMove; 
			DonDestroyMonoSingleton<InputManager>.Instance.OnTouchEnd -= OnTouchEnd;
		}
		/// <summary>
		/// 스크롤 라인 표시
		/// </summary>
		void OnDrawGizmos()
		{
			// Traces the visible rectangle from the top-left corner given by GetOffset, going
			// right and down.
			Vector3 offset = this.transform.position + GetOffset();
			Vector3 p1 = offset + Vector3.right * _visibleWidth;
			Vector3 p2 = offset - Vector3.up * _visibleHeigh;
			Vector3 p3 = p1 - Vector3.up * _visibleHeigh;

			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(offset, p1);
			Gizmos.DrawLine(p1, p3);
			Gizmos.DrawLine(p3, p2);
			Gizmos.DrawLine(p2, offset);
		}
		/// <summary>
		/// 모바일의 터치를 시작할때 발생
		/// </summary>
		/// <param name="position">Position.</param>
		void OnTouchStart(Vector3 position)
		{
			if (_camera != null)
			{
				Ray select = _camera.ScreenPointToRay(position);
				// RaycastAll lets the touch reach this collider even when other colliders lie in
				// front of it. A hit also cancels any remaining momentum.
				RaycastHit[] hit = Physics.RaycastAll(select);

				foreach (RaycastHit hit2 in hit)
				{
					if (hit2.collider == _scrollableArea)
					{
						this._isPressed = true;
						this._lastPosition = this._camera.ScreenToWorldPoint(position);
						this._swipeForce = 0;
						break;
					}
				}
			}
		}
		/// <summary>
		/// 모바일 터치가 종료
		/// </summary>
		/// <param name="position">Position.</param>
		/// <param name="actionTime">Action time.</param>
		void OnTouchEnd(Vector3 position, float actionTime)
		{
			this._isPressed = false;
			// Example: an offset of 0.6 with an item height of 0.25 rounds 2.4 to index 2, which
			// the CurrentIndex setter then clamps.
			CalculateCurrentIndex();
		}
		/// <summary>
		/// 아이템 인덱스 위치 찾기
		/// </summary>
		private void CalculateCurrentIndex()
		{
			CurrentIndex = Mathf.RoundToInt(_currentOffset / _itemHeight);
		}
		/// <summary>
		/// 스크롤 이동 체크
		/// </summary>
		/// <param name="position">Position.</param>
		/// <param name="actionTime">Action time.</param>
		void OnMove(Vector3 position, float actionTime)
		{
			if (this._isPressed)
			{
				// Momentum is taken from the previous move's delta before it is overwritten, times
				// 10. A last delta of 0.02 gives a force of 0.2.
				this._swipeForce = this._lastOffset * 10;
				Vector3 p = this._camera.ScreenToWorldPoint(position);
				float offset = 0f;

				if (_scrollDirection == ScrollDirection.Vertical)
				{
					// Either axis feeds the same offset. Layout and clamping always use
					// _itemHeight and _visibleHeigh along y.
					offset = p.y - _lastPosition.y;
				}
				else
				{
					offset = p.x - _lastPosition.x;
				}

				this._lastOffset = offset;
				this.Move(offset);
				this.OnUpdateItemPosition();
				this._lastPosition = p;
			}
		}
		/// <summary>
		/// 이동
		/// </summary>
		/// <param name="offset">Offset.</param>
		private void Move(float offset)
		{
			// Clamps the offset to the range 0 to Count times _itemHeight minus _visibleHeigh.
			// Example: 10 items of 0.25 in a 1.0 view allow offsets up to 1.5. Content shorter
			// than the view forces 0.
			_currentOffset += offset;

			if(_currentOffset < 0f)
			{
				_currentOffset = 0f;
			}

            if (_itemHeight * Count > _visibleHeigh && _itemHeight * Count - _visibleHeigh < _currentOffset)
            {
                _currentOffset = _itemHeight * Count - _visibleHeigh;
            }
            else if(_itemHeight * Count < _visibleHeigh)
            {
                _currentOffset = 0f;
            }
		}
		/// <summary>
		/// 위치 찾기
		/// </summary>
		/// <returns>The offset.</returns>
		private Vector3 GetOffset()
		{
			// Returns the visible rectangle's top-left corner relative to the transform for each
			// alignment. Values not listed fall back to the middle-center result.
			Vector3 offset = new Vector3(-_visibleWidth / 2, _visibleHeigh / 2, 0);

			if (_alignment == Alignment.TopLeft)
			{
				offset = new Vector3(0f, 0f, 0f);
			}
			else if (_alignment == Alignment.TopCenter)
			{
				offset = new Vector3(-_visibleWidth / 2, 0f, 0f);
			}
			else if (_alignment == Alignment.TopRight)
			{
				offset = new Vector3(-_visibleWidth, 0f, 0f);
			}
			else if (_alignment == Alignment.MiddleLeft)
			{
				offset = new Vector3(0f, _visibleHeigh / 2, 0f);
			}
			else if (_alignment == Alignment.MiddleCenter)
			{
				offset = new Vector3(-_visibleWidth / 2, _visibleHeigh / 2, 0f);
			}
			else if (_alignment == Alignment.MiddleRight)
			{
				offset = new Vector3(-_visibleWidth, _visibleHeigh / 2, 0f);
			}
			else if (_alignment == Alignment.BottomLeft)
			{
				offset = new Vector3(0, _visibleHeigh, 0);
			}
			else if (_alignment == Alignment.BottomCenter)
			{
				offset = new Vector3(-_visibleWidth / 2, _visibleHeigh, 0);
			}
			else if (_alignment == Alignment.BottomRight)
			{
				offset = new Vector3(-_visibleWidth, _visibleHeigh, 0);
			}

			return offset;
		}
		/// <summary>
		/// 폭 넓이 설정
		/// </summary>
		/// <param name="width">Width.</param>
		public void SetVisibleWidth(float width)
		{
			// Resizes the collider and pool first, so Rebuild lays out the updated item set.
			this._visibleWidth = width;
			this.UpdateScrollableArea();
			Rebuild();
		}
		/// <summary>
		/// 폭 높이 설정
		/// </summary>
		/// <param name="height">Height.</param>
		public void SetVisibleHeight(float height)
		{
			this._visibleHeigh = height;
			this.UpdateScrollableArea();
			Rebuild();
		}
		/// <summary>
		/// 인덱스 값 위치 설정
		/// </summary>
		/// <param name="index">Index.</param>
		public void SetCurrentItem(int index)
		{
			// The index is clamped first. The offset is then rebuilt from zero through Move so it
			// also respects the scroll range. Example: index 6 with an item height of 0.25 gives
			// an offset of 1.5.
			this.CurrentIndex = index;
			this._currentOffset = 0f;
			this.Move(_itemHeight * CurrentIndex);
			this.Rebuild();
		}
		/// <summary>
		/// 아이템 정렬
		/// </summary>
		private void UpdateScrollableArea()
		{
			this._scrollableArea.size = new Vector3(_visibleWidth, _visibleHeigh, 1.0f);
			// The top-left corner plus half the size gives the centre. The extra 1.0 on z places
			// the collider one unit along local z.
			this._scrollableArea.center = this.GetOffset() + new Vector3(_visibleWidth / 2, -_visibleHeigh / 2, 1.0f);

			GameObject item = null;
            int i = 0;
            // The inclusive bound creates one more item than whole rows, to cover a partly
            // scrolled row. A height of 1.0 and an item height of 0.25 give 5 items.
            for(float tempHeight = 0f;tempHeight <= _visibleHeigh; tempHeight += _itemHeight)
			{
				if (this._items.Count <= i)
				{
                    item = GameObject.Instantiate(_itemPrefab) as GameObject;
                    item.transform.parent = this.transform;
                    // The prefab must carry a TItem component. Otherwise the cast stores null in
                    // the pool.
                    _items.Add(item.GetComponent(typeof(TItem)) as TItem);
				}

                ++i;
            }


            // Destroys surplus items from the end, for example after the visible height shrinks.
            while(_items.Count > i)
            {
                GameObject.Destroy(_items[_items.Count - 1].gameObject);
                _items.RemoveAt(_items.Count - 1);
            }
		}
		/// <summary>
		/// 아이템 위치 이동
		/// </summary>
		private void OnUpdateItemPosition()
		{
			if (Count == 0)
			{
				for (int i = 0; i < this._items.Count; i++)
				{
					this._items[i].gameObject.SetActive(false);
				}
				return;
			}

			// Example: an offset of 0.6 with an item height of 0.25 makes index 2 the first row,
			// with a remainder of 0.1. Pool item i is then placed 0.1 minus i times 0.25 below the
			// top edge, so rows slide up smoothly between whole indices.
			int index = (int)(_currentOffset / _itemHeight);
			index = Mathf.Min(Mathf.Max(0, index), Count - 1);
			float offset = _currentOffset - index * _itemHeight;
			Vector3 pos = this.transform.position + this.GetOffset();

			for (int i = 0; i < this._items.Count; ++i)
			{
				this._items[i].gameObject.SetActive(true);
				this._items[i].transform.position = pos + new Vector3(_itemWidth / 2, offset - i * _itemHeight);

				// Pool slots past the last data row are hidden instead of being bound.
				if (index < Count)
				{
					this.OnItemChanged(this._items[i], index);
				}
				else
				{
					this._items[i].gameObject.SetActive(false);
				}

				++index;
			}
		}
		/// <summary>
		/// 실행
		/// </summary>
		void Update()
		{
			// While the finger is down, the drag in OnMove moves the list directly.
			if (this._isPressed)
			{
				return;
			}
			if (Mathf.Abs(_swipeForce) > 0.01f)
			{
				float old = _swipeForce;
				// Each frame moves the list by how much the force decayed, so the total travel is
				// about the starting force. A force of 0.2 glides roughly 0.2 world units over
				// about half a second.
				_swipeForce = Mathf.SmoothDamp(_swipeForce, 0, ref _swipeVelocity, 0.5f);
				Move(old - _swipeForce);
				OnUpdateItemPosition();

				if (_fixedScroll && Mathf.Abs(_swipeForce) < 0.2f)
				{
					// Once momentum is small, the nearest index is chosen and the force is
					// cleared, so the next branch eases the offset onto that index.
					CalculateCurrentIndex();
					_swipeForce = 0;
				}
			}
			else if (_fixedScroll && _currentOffset != CurrentIndex * _itemHeight)
			{
				this._currentOffset = Mathf.SmoothDamp(_currentOffset, CurrentIndex * _itemHeight, ref _swipeVelocity, 0.3f);
				OnUpdateItemPosition();
			}
			else
			{
				// Clears any force at or below 0.01 so it no longer drifts.
				_swipeForce = 0;
			}
		}
		/// <summary>
		/// 다시 정렬
		/// </summary>
		public void Rebuild()
		{
			// Cancels momentum so the new layout is not immediately moved by a leftover swipe.
			this._swipeForce = 0;
			this.OnUpdateItemPosition();
		}
	}
}
