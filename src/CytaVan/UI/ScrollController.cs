using CytaVan.Core;
using CytaVan.Core.Input;
using System.Collections;
using UnityEngine;

namespace CytaVan.UI
{
    /// <summary>
    /// Make drag-and-scroll functionality
    ///  - drag a screen to change values of MaxValue(in 2-d vector)
    ///  - can scroll screen to specified value via Goto method
    ///  with smooth animation(drag and scroll are 2 different actions)
    ///  - set collider on your screen and link main camera, with some magic we 
    ///  don't brake your buttons and select your items without any problems!
    ///  - don't forget to add collider to your screen!
    /// </summary>
    public class ScrollController : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.Camera _camera;
        //need collider for raycast
        private Collider _scrollArea;

        //make scroll stretching on max and min values
        public const float StretchValue = 0.12f;
        public const float MaxSwipeSpeed = 20f;

        private bool _touched;

        //true while a smooth goto glide keeps input and the collider off
        private bool _gliding;

        //switch for disable all scroll functions
        //use it, because we use unscaled time
        public bool allowInput = true;

        //smoothDragOffset use for bouncy effect on canceled slider
        private Vector2 smoothDragOffset = new Vector2(0.2f, 0.2f);

        //set count of pixels between every value in slider
        [SerializeField]
        private Vector2 _pixelsBetweenValues = Vector2.one * 100f;

        //set max scroll value
        private Vector2 _maxValue = Vector2.one;

        //current scroll value
        private Vector2 _currentValue = Vector2.zero;

        //smooth scroll value for animation
        private Vector2 _smoothValue = Vector2.zero;

        //start smooth pos from start swipe
        private Vector2 _smoothStartPos = Vector2.zero;

        //save scroll scale factor
        private Vector2 _scaleFactor = Vector2.one;

        private Vector2 _swipeVelocity = Vector2.one;

        //save 5 prev smooth values for accurate velocity calculation
        private Vector2[] prevSmoothValues = new Vector2[5];

        /// <summary>
        /// set pixels between ever value 
        /// and calculate scale factor for work with this option
        /// </summary>
        public Vector2 PixelsBetweenValues
        {
            get { return _pixelsBetweenValues; }
            set { SetPixelsBetweenValues(value); }
        }

        /// <summary>
        /// max value for scrolling
        /// use it if you have a some items that need to be scrolling
        /// e.g. if you have 8 items and visible only 5, 
        /// you should set value 8-5=3 for make scrolling available
        /// </summary>
        public Vector2 MaxValue
        {
            get { return _maxValue; }
            // Setting this does not re-clamp CurrentValue. Only Shift, the goto methods and a
            // release clamp it.
            set { _maxValue = value; }
        }

        /// <summary>
        /// current value of scroll control, integer
        /// only this value you need to take
        /// hardcore tip: smooth value change at the same time
        /// that you change current value. that's makes 
        /// success animation when we change "current value"
        /// </summary>
        public Vector2 CurrentValue
        {
            get { return _currentValue; }
            // Not clamped here. SmoothValue glides toward whatever value is set.
            set { _currentValue = value; }
        }

        /// <summary>
        /// smooth value of scroll control for work in animations
        /// may vary from integer value, only for smooth animations!
        /// have changed! sometimes variate from Current value
        /// </summary>
        public Vector2 SmoothValue
        {
            get { return _smoothValue; }
        }

        void Awake()
        {
            //cause we not calculate it automatically
            //or if we calculate it not calculate scaleFactor, 
            //we need calculate it manually
            PixelsBetweenValues = _pixelsBetweenValues;

            _scrollArea = GetComponent<Collider>();
        }

        void OnEnable()
        {
            //get event from touch manager
            InputManager.Instance.OnTouchStart += OnTouchStart;
            InputManager.Instance.OnTouch += OnMove;
            InputManager.Instance.OnTouchEnd += OnTouchEnd;

            //resume a glide that was interrupted by deactivation
            if (_gliding)
            {
                StartCoroutine("CheckCompleteSmoothTransitionCoroutine");
            }
        }

        void OnDisable()
        {
            // Handlers are removed only while the input manager is alive; each enable adds one
            // subscription that this removes.
            if (DonDestroyMonoSingleton<InputManager>.IsAlive)
            {
                InputManager.Instance.OnTouchStart -= OnTouchStart;
                InputManager.Instance.OnTouch -= OnMove;
                InputManager.Instance.OnTouchEnd -= OnTouchEnd;
            }
        }

        /// <summary>
        /// shift scroll value with heed max value
        /// </summary>
        /// <param name="x">x value</param>
        /// <param name="y">y value</param>
        public void Shift(float x, float y)
        {
            _currentValue.x = Mathf.Clamp(_currentValue.x + x, 0, _maxValue.x);
            _currentValue.y = Mathf.Clamp(_currentValue.y + y, 0, _maxValue.y);
        }

        /// <summary>
        /// fast goto to value with heed max value
        /// </summary>
        /// <param name="value">Value to goto</param>
        public void FastGoto(Vector2 value)
        {
            value.x = Mathf.Clamp(value.x, 0, _maxValue.x);
            value.y = Mathf.Clamp(value.y, 0, _maxValue.y);
            _currentValue = (value);
            // Setting both values leaves nothing for Update to animate.
            _smoothValue = (value);
        }

        /// <summary>
        /// smooth scroll to desired value with heed max value
        /// animate from current to value
        /// </summary>
        /// <param name="value">Value to goto</param>
        public void SmoothGoto(Vector2 value)
        {
            value.x = Mathf.Clamp(value.x, 0, _maxValue.x);
            value.y = Mathf.Clamp(value.y, 0, _maxValue.y);
            _currentValue = value;
            //stop coroutine, in case same coroutine working
            //stop it and start new and not stack old
            StopCoroutine("CheckCompleteSmoothTransitionCoroutine");
            StartCoroutine("CheckCompleteSmoothTransitionCoroutine");
        }

        private IEnumerator CheckCompleteSmoothTransitionCoroutine()
        {
            // Input and the collider stay off until the glide is within about 0.22 (squared 0.05)
            // of the target.
            allowInput = false;
            _gliding = true;
            // Clearing the touch hands control of the value to Update.
            _touched = false;//end up touch if we have scroll to goto
            if (_scrollArea != null)
            {
                _scrollArea.enabled = false;
            }

            //wait while scroll not moved to entered value with some delta
            yield return new WaitWhile(() => (_smoothValue - _currentValue)
                .sqrMagnitude > 0.05f);

            allowInput = true;
            if (_scrollArea != null)
            {
                _scrollArea.enabled = true;
            }
            _gliding = false;
            yield break;
        }

        private void SetPixelsBetweenValues(Vector2 value)
        {
            _pixelsBetweenValues = value;
            // Each component of PixelsBetweenValues must be non-zero, or the scale factor becomes
            // infinite.
            _scaleFactor.x = 1f / _pixelsBetweenValues.x;
            _scaleFactor.y = 1f / _pixelsBetweenValues.y;
        }

        private static Vector2 GetAverageValue(Vector2[] arr)
        {
            float x = 0f;
            float y = 0f;
            for (int i = 0; i < arr.Length; i++)
            {
                x += arr[i].x;
                y += arr[i].y;
            }
            return new Vector2(x / arr.Length, y / arr.Length);
        }

        private static void FillArrayWithValue(Vector2[] arr, Vector2 value)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = value;
            }
        }

        private static Vector2 TransformScreenPosition(Vector3 position)
        {
            //transform from input manager to usual screen coordinates
            position.y = Screen.height - position.y;
            return position;
        }

        /// <summary>
        /// calculate current value of scroller and
        /// calculate swipe velocity
        /// </summary>
        private void CalculateCurrentValueAndVelocity()
        {
            // This averages the five newest samples. They are all seeded with the press value, so
            // a drag with few move events stays close to its starting point.
            Vector2 avrSmooth = GetAverageValue(prevSmoothValues);
            Vector2 offsetSmooth = avrSmooth - _currentValue;
            //apply for current value only if it have some small difference
            //from current value, for make current value change only on 
            //action drag not on simple click
            if (offsetSmooth.x > smoothDragOffset.x ||
                offsetSmooth.x < -smoothDragOffset.x)
            {
                // Projects the release point forward by its distance from the recent average and
                // rounds it to a whole item. For example, smooth 2.3 with average 1.9 gives
                // 2*2.3-1.9 = 2.7, which becomes item 3 before clamping to 0..MaxValue.
                _currentValue.x = Mathf.Clamp(Mathf.Round(2 * _smoothValue.x -
                    avrSmooth.x), 0, _maxValue.x);
                // The last drag step becomes the starting velocity for SmoothDamp, so a fast flick
                // keeps gliding after release.
                _swipeVelocity.x = _smoothValue.x - avrSmooth.x;
            }
            if (offsetSmooth.y > smoothDragOffset.y ||
                offsetSmooth.y < -smoothDragOffset.y)
            {
                _currentValue.y = Mathf.Clamp(Mathf.Round(2 * _smoothValue.y -
                    avrSmooth.y), 0, _maxValue.y);
                _swipeVelocity.y = _smoothValue.y - avrSmooth.y;
            }
        }

        /// <summary>
        /// add smooth to shift list
        /// it's cause old position of smooth that have not been 
        /// rounded yet, can be an old value from "pressed" state.
        /// Than we calculate velocity for smoothDamp, we have to be
        /// sure that last position is an dest position where we release click
        /// </summary>
        private void AddSmooth(Vector2 smooth)
        {
            // Newest sample goes to index 0 and the oldest is dropped; copying from the end avoids
            // overwriting entries not yet moved.
            for (int i = prevSmoothValues.Length - 1; i > 0; i--)
            {
                prevSmoothValues[i] = prevSmoothValues[i - 1];
            }
            prevSmoothValues[0] = smooth;
        }

        //strange map for shit with UI
        //simple UI scroll with calculate in UI raycast work, but i need
        //to make a universal solution, so i use this shit, 
        //which don't care where "drop" touch
        private bool InScrollArea(Vector3 position)
        {
            if (_scrollArea == null || _camera == null)
            {
                // Without a collider or camera, every touch counts as inside the scroll area.
                return true;
            }

            RaycastHit hit;
            return _scrollArea.Raycast(_camera.ScreenPointToRay(position),
                out hit, _camera.farClipPlane);
        }

        private void OnTouchStart(Vector3 position)
        {
            if (allowInput)
            {
                _touched = InScrollArea(position);
                if (_touched)
                {
                    //calculate start smooth for pretend "jumping" of screen,
                    //cause, in the time of "touched"(in the time of press),
                    //smooth have variate value from last item.
                    //and jump.
                    _smoothStartPos = _smoothValue + Vector2.Scale(
                        TransformScreenPosition(position),
                        _scaleFactor);
                    //fill array with last (somehow jumping) value
                    FillArrayWithValue(prevSmoothValues, _smoothValue);
                }
            }
        }

        private void OnMove(Vector3 position, float actionTime)
        {
            if (allowInput && _touched)
            {
                Vector2 tempPos = TransformScreenPosition(position);
                // The start offset makes the value equal its pre-press value at the touch point,
                // so there is no jump. At 100 pixels per value, a 250 pixel drag moves the value
                // by 2.5.
                _smoothValue = _smoothStartPos - Vector2.Scale(tempPos, _scaleFactor);
                // The drag may overshoot each end by StretchValue. CurrentValue is clamped, so
                // Update pulls the value back inside after release.
                _smoothValue.x = Mathf.Clamp(_smoothValue.x, -StretchValue, _maxValue.x + StretchValue);
                _smoothValue.y = Mathf.Clamp(_smoothValue.y, -StretchValue, _maxValue.y + StretchValue);
                AddSmooth(_smoothValue);
            }
        }

        private void OnTouchEnd(Vector3 position, float actionTime)
        {
            if (allowInput && _touched)
            {
                CalculateCurrentValueAndVelocity();
            }
            // Cleared on every release, even when input is off, so a drag can't outlive its touch.
            _touched = false;
        }

        void Update()
        {
            if (!_touched)
            {
                // This runs only when no drag is active. It uses unscaled time so the glide still
                // works with timeScale at 0, and it is capped at MaxSwipeSpeed values per second.
                _smoothValue = Vector2.SmoothDamp(_smoothValue, _currentValue, ref _swipeVelocity, 0.4f,
                    MaxSwipeSpeed, Time.unscaledDeltaTime);
            }
        }

    }
}
