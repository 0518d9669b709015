using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK {
  public class UICounter : MonoBehaviour, IUICounter {
    private UICounterRoll [] counterVals;
    private UICounterRoll mainCounter;
    private int numberOfVals;
    private UICounterProperties cProp;
    private string currentValue = string.Empty;
    private bool isEnabled = true;

    /// <summary>
    /// Rolls come in hierarchy order. The last one is the least significant digit and drives all
    /// rolling.
    /// </summary>
    void Start() {
      //only get the value objects, not mask
      counterVals = GetComponentsInChildren<UICounterRoll>();
      numberOfVals = counterVals.Length;
      mainCounter = counterVals[counterVals.Length - 1]; // the last number in the value order
      if (cProp.value != null) Setup(cProp);
    }

    void Update() {

    }

    public string GetValue() {
      return currentValue;
    }




    /// <summary>
    /// If this runs before Start, counterVals is still null, so only the properties are stored and
    /// Start applies them.
    /// </summary>
    public void Setup(UICounterProperties prop) {
      cProp = prop; // so all values get the same properties
      currentValue = cProp.value;
      if (counterVals == null) return;

      int i = 0;
      UICounterProperties counterProp;
      foreach (UICounterRoll r in counterVals) {

        counterProp = new UICounterProperties();

        // Each roll gets its left neighbour as sibling and starts it when wrapping, like a carry.
        if (i == counterVals.Length - 1) counterProp.mainCounterVal = true;
        else counterProp.mainCounterVal = false;
        if (i > 0) counterProp.sibling = counterVals[i - 1];
        counterProp.backwards = cProp.backwards;
        counterProp.listener = this;
        counterProp.id = i;
        r.Setup(counterProp);
        i++;
      }
      SetValue(cProp.value, true);
    }

    public void DisableCounter() {
      if (isEnabled == false) return;
      foreach (UICounterRoll r in counterVals) {
        r.Disable();
      }
      isEnabled = false;
    }

    public void EnableCounter() {
      if (isEnabled == true) return;
      foreach (UICounterRoll r in counterVals) {
        r.Enable();
      }
      isEnabled = true;
    }
    
    public void SetValue(string value, bool now = false) {
      if (isEnabled == false) return;

      
      // If the result is empty the call ends here, after currentValue has already been replaced.
      currentValue = Util.GetFormatedIntToString(value, numberOfVals);
      
      if (currentValue == string.Empty) return;

      if (now == true) {

        // Sets each roll directly from one character, so the string needs at least one character
        // per roll.
        char [] valItems = currentValue.ToCharArray();
        int i = 0;
        foreach (UICounterRoll r in counterVals) {
          r.SetValue(valItems[i].ToString());
          i++;
        }
      }
      else {
        // Only the last digit starts stepping; carries reach the others. RollComplete stops every
        // roll once the shown digits equal currentValue, at once when they already do.
        mainCounter.StartRoll();
        RollComplete(numberOfVals - 1);
      }
      

    }

    /// <summary>
    /// Runs after every single step of any roll, so the digit comparison happens after each step.
    /// </summary>
    public void RollComplete(int index) { // this listener event, when a value completes rolling
      string value = string.Empty;
      foreach (UICounterRoll r in counterVals) {
        value += r.GetValue();
      }

      if (value == currentValue) {
        foreach (UICounterRoll r in counterVals) {
          r.StopRoll();
        }
      }
    }

  }
}
