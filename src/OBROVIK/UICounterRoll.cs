/*
 * One digit wheel of a multi-digit counter. Setup stores the properties and caches the two texts;
 * StartRoll then animates single steps, forward or backwards, each lasting timeOfTravel seconds.
 * After every step the wheel reports to the listener's RollComplete, which stops all wheels once
 * the whole display matches. A non-main wheel takes one step per start, and a wheel about to wrap
 * starts its sibling, so carries pass to the previous wheel. SetValue jumps straight to a digit
 * without animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK {
  /// <summary>
  /// Shows one digit with two texts: valA holds the shown digit and valB, one roll height away on
  /// the side it rolls in from, the next one. A step slides both by one height.
  /// </summary>
  public class UICounterRoll : MonoBehaviour {
    private Text textA;
    private RectTransform rectA;
    private Text textB;
    private RectTransform rectB;
    /// <summary>
    /// valA's rect height, used as the distance of one step.
    /// </summary>
    private float rollHeight;
    private UICounterProperties cProp;
    private Vector3 startYPos;
    /// <summary>
    /// One height up when backwards, one height down otherwise.
    /// </summary>
    private Vector3 endYPos;
    private float currentTime;
    private float normalizedValue;
    private Vector3 updatePos;
    private char [] values;
    private int numValues;
    private int cvIndex; // index of the shown value
    private int nvIndex; // index of the value rolling in
    /// <summary>
    /// True means idle. Setup must run before StartRoll or rolling, since both read cProp.
    /// </summary>
    private bool wait = true;
    private float timeOfTravel = 0.25f;

    void Start() {

    }

    void Init() {
      textA = transform.Find("valA").GetComponent<Text>();
      rectA = textA.GetComponent<RectTransform>();
      textB = transform.Find("valB").GetComponent<Text>();
      rectB = textB.GetComponent<RectTransform>();
      rollHeight = rectA.sizeDelta.y;

      startYPos = new Vector3(0, 0, 0);
      if (cProp.backwards) endYPos = new Vector3(0, rollHeight, 0);
      else endYPos = new Vector3(0, -rollHeight, 0);

      string digits = "0123456789";
      values = digits.ToCharArray();
      numValues = values.Length;

      cvIndex = 0;
      // Backwards, the digit after 0 is 9 (index numValues - 1); forwards it is 1.
      if (cProp.backwards) nvIndex = numValues - 1;
      else nvIndex = cvIndex + 1;

      ResetRoll();
    }

    void Update() {
      if (wait == true) return;
      DoRoll();
    }

    public void StartRoll() {
      // A wheel that is already rolling ignores further starts.
      if (wait == false) return;

      if (cProp.sibling != null) {
        if (cProp.backwards) {
          // A wheel about to wrap (0 going to 9 backwards, 9 going to 0 forwards) starts the
          // previous wheel's step at the same moment.
          if (cvIndex == 0) cProp.sibling.StartRoll();
        }
        else if (cvIndex == numValues - 1) {
          cProp.sibling.StartRoll();
        }
      }
      currentTime = 0;
      wait = false;
    }

    void DoRoll() {
      // Once the step time is used up, the step is committed: indexes advance, both texts snap
      // back to rest with their new digits, and the listener is told.
      if (currentTime >= timeOfTravel) {
        currentTime = 0;
        SetIndexes();
        ResetRoll();
        // RollComplete may call StopRoll on this wheel and set wait, which the check below reads.
        cProp.listener.RollComplete(cProp.id);

        // A non-main wheel takes exactly one step per StartRoll; the main wheel keeps stepping
        // until RollComplete stops it.
        if (cProp.mainCounterVal == false) {
          StopRoll();
          return;
        }

        // A main digit still rolling and about to wrap (9 forward, 0 backwards) starts its sibling
        // with its next step, as StartRoll does for the first one.
        if (wait == false && cProp.sibling != null) {
          if (cProp.backwards) {
            if (cvIndex == 0) cProp.sibling.StartRoll();
          }
          else if (cvIndex == numValues - 1) {
            cProp.sibling.StartRoll();
          }
        }
        return;
      }

      currentTime += Time.deltaTime;
      // For example, with timeOfTravel 0.25 and currentTime 0.1, the ratio is 0.4, so valA sits
      // 40% of the way to endYPos.
      normalizedValue = currentTime / timeOfTravel;
      updatePos = Vector3.Lerp(startYPos, endYPos, normalizedValue);
      rectA.anchoredPosition = updatePos;
      // valB trails valA by one roll height. Forward, with height 30 at 0.4, valA is at -12 and
      // valB at 18, moving down into view.
      updatePos.y -= endYPos.y;
      rectB.anchoredPosition = updatePos;
    }

    void ResetRoll() {
      textA.text = values[cvIndex].ToString();
      textB.text = values[nvIndex].ToString();
      updatePos = startYPos;
      rectA.anchoredPosition = updatePos;
      updatePos.y -= endYPos.y;
      rectB.anchoredPosition = updatePos;
    }

    /// <summary>
    /// A string that is not a single digit leaves the indexes unchanged, so the wheel shows its old
    /// digit, at rest and idle.
    /// </summary>
    public void SetValue(string val) {
      for (int i = 0; i < numValues; i++) {
        if (values[i].ToString() == val) {
          SetIndexes(i);
          break;
        }
      }
      ResetRoll();
      wait = true;
    }

    public string GetValue() {
      return values[cvIndex].ToString();
    }

    void SetIndexes(int val = -1) { // -1 steps to the next value
      if (val > -1) {
        cvIndex = val;
        if (cProp.backwards) {
          nvIndex = cvIndex - 1;
          if (nvIndex < 0) nvIndex = numValues - 1;
        }
        else {
          nvIndex = cvIndex + 1;
          if (nvIndex >= numValues) nvIndex = 0;
        }
      }
      else if (cProp.backwards) {
        // Backwards example: 0 steps to 9 with 8 rolling in; 1 steps to 0, and its next digit, -1,
        // wraps to 9.
        cvIndex--;
        nvIndex = cvIndex - 1;
        if (cvIndex < 0) {
          cvIndex = numValues - 1;
          nvIndex = cvIndex - 1;
        }
        if (nvIndex < 0) nvIndex = numValues - 1;
      }
      else {
        // Forward example: 9 wraps to 0 with 1 next; 8 steps to 9, and its next digit, 10, wraps
        // to 0.
        cvIndex++;
        nvIndex = cvIndex + 1;
        if (cvIndex >= numValues) {
          cvIndex = 0;
          nvIndex = cvIndex + 1;
        }
        if (nvIndex >= numValues) nvIndex = 0;
      }
    }

    public void StopRoll() {
      wait = true;
      ResetRoll();
    }

    /// <summary>
    /// Init re-reads the children and resets the wheel to 0 at rest, so Setup must come before any
    /// other call.
    /// </summary>
    public void Setup(UICounterProperties prop) {
      cProp = prop;
      Init();
    }

    /// <summary>
    /// Restores the digits that Disable replaced with dashes, leaving position and rolling state
    /// unchanged.
    /// </summary>
    public void Enable() {
      textA.text = values[cvIndex].ToString();
      textB.text = values[nvIndex].ToString();
    }

    public void Disable() {
      textA.text = "-";
      textB.text = "-";
    }
  }
}
