/*
 * Turns one typed line into engine input. Run splits the line into words, checks the argument
 * count, and resolves keys, numbers and paths through small helpers. It then sends the matching
 * messages or input and advances a frame through Engine.Frame. Each helper that rejects a word
 * writes its reason to the given writer and makes Run return before anything is sent, so a bad
 * line changes nothing. The show command walks a found object by reflection and prints its
 * components and the texts and images below it, with Format turning each value into text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace OBROVIK.Example
{
    /// <summary>
    /// The typed commands: the engine's part that Unity played (keys, clicks, contacts, clip events,
    /// frames). PATH is an object's path of names from the scene root, inactive objects included.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Printed after an unknown command or a wrong argument count. The counts that Args checks
        /// include the command word itself, so click PATH METHOD is 3 words and move X Y Z is 4.
        /// </summary>
        const string Usage = "commands: click PATH METHOD | key KEY | hold KEY | release KEY | event PATH ACTION"
            + " | enter PATH | exit PATH | move X Y Z | look PATH | wait SECONDS | show PATH";

        public static void Run(string line, TextWriter output)
        {
            // Splits on single spaces and drops empty entries, so "key  W" with two spaces still
            // gives two words. Tabs are not separators, so a tab stays inside its word.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line of only spaces gives zero words and is ignored, as is any line whose first
            // word starts with #.
            if (words.Length == 0 || words[0].StartsWith("#")) return;

            GameObject target;
            KeyCode key;
            switch (words[0])
            {
                case "click":
                    // A UI button calls its method on the object, then the frame runs.
                    if (!Args(words, 3, output) || (target = Find(words[1], output)) == null) return;
                    target.SendMessage(words[2]);
                    Engine.Frame();
                    break;
                case "key":
                    if (!Args(words, 2, output) || !Key(words[1], output, out key)) return;
                    // Press and release fall in separate frames, so the scripts see the key down
                    // in one frame and up in the next: a full tap.
                    Input.Press(key);
                    Engine.Frame();
                    Input.Release(key);
                    Engine.Frame();
                    break;
                case "hold":
                    if (!Args(words, 2, output) || !Key(words[1], output, out key)) return;
                    // The key stays down after this frame and across later commands until a
                    // release of the same key.
                    Input.Press(key);
                    Engine.Frame();
                    break;
                case "release":
                    if (!Args(words, 2, output) || !Key(words[1], output, out key)) return;
                    Input.Release(key);
                    Engine.Frame();
                    break;
                case "event":
                    // An animation clip event reaches the object's OnAnimationEvent.
                    if (!Args(words, 3, output) || (target = Find(words[1], output)) == null) return;
                    // The action word goes along as the message argument, so "event PATH fire"
                    // calls OnAnimationEvent with the string fire.
                    target.SendMessage("OnAnimationEvent", words[2]);
                    Engine.Frame();
                    break;
                case "enter":
                case "exit":
                    if (!Args(words, 2, output) || (target = Find(words[1], output)) == null) return;
                    // A contact is not sent to an object that is inactive in the hierarchy; the
                    // command is reported instead.
                    if (!target.activeInHierarchy)
                    {
                        output.WriteLine(words[1] + " is not active");
                        return;
                    }
                    // The enter flag is taken from the command word, which is why enter and exit
                    // share one case.
                    Contact(target, words[0] == "enter");
                    Engine.Frame();
                    break;
                case "move":
                    float x, y, z;
                    // Parsing stops at the first bad coordinate, and the position is set only when
                    // all three parse, so a half-valid line leaves the player where it was.
                    if (!Args(words, 4, output) || !Number(words[1], output, out x) || !Number(words[2], output, out y)
                        || !Number(words[3], output, out z)) return;
                    // Sets the world position directly and runs no frame; the scripts first see
                    // the move in the next command that runs one.
                    Player().transform.position = new Vector3(x, y, z);
                    break;
                case "look":
                    if (!Args(words, 2, output) || (target = Find(words[1], output)) == null) return;
                    // Turns the player at once to face the target's world position, again without
                    // a frame.
                    Player().transform.LookAt(target.transform.position);
                    break;
                case "wait":
                    float seconds;
                    if (!Args(words, 2, output) || !Number(words[1], output, out seconds)) return;
                    Engine.Wait(seconds);
                    break;
                case "show":
                    if (!Args(words, 2, output) || (target = Find(words[1], output)) == null) return;
                    Show(words[1], target, output);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    output.WriteLine(Usage);
                    break;
            }
        }

        /// <summary>
        /// The player walks into or out of the object: trigger, collision and particle contacts all
        /// reach it with the player's collider; the object takes those it handles.
        /// </summary>
        static void Contact(GameObject target, bool enter)
        {
            GameObject player = Player();
            Collider collider = player.GetComponent<Collider>();
            if (!enter)
            {
                target.SendMessage("OnTriggerExit", collider);
                return;
            }
            target.SendMessage("OnTriggerEnter", collider);
            target.SendMessage("OnCollisionEnter", new Collision(player.transform));
            target.SendMessage("OnParticleCollision", player);
        }

        /// <summary>
        /// Looks up the root named Player, which BuildLevel creates. So move, look, enter and exit
        /// need the level to be loaded.
        /// </summary>
        static GameObject Player()
        {
            return Engine.FindPath("Player");
        }

        /// <summary>
        /// Wraps Engine.FindPath so that a missing path is reported here once and callers only test
        /// for null.
        /// </summary>
        static GameObject Find(string path, TextWriter output)
        {
            GameObject found = Engine.FindPath(path);
            if (found == null) output.WriteLine("no object at " + path);
            return found;
        }

        static bool Args(string[] words, int count, TextWriter output)
        {
            // The count must match exactly. Extra words fail just like missing ones, so "key W X"
            // is 3 words and is rejected.
            if (words.Length == count) return true;
            output.WriteLine("wrong arguments for " + words[0]);
            output.WriteLine(Usage);
            return false;
        }

        static bool Key(string name, TextWriter output, out KeyCode key)
        {
            // Case is ignored, so "space" matches KeyCode.Space. TryParse also accepts a bare
            // number such as "9999" as an enum value with no name, and IsDefined turns those away.
            if (Enum.TryParse(name, true, out key) && Enum.IsDefined(key)) return true;
            output.WriteLine("unknown key: " + name + " (keys: " + string.Join(", ", Enum.GetNames<KeyCode>()) + ")");
            return false;
        }

        static bool Number(string text, TextWriter output, out float value)
        {
            // Invariant culture with NumberStyles.Float takes "1.5", "-3" and "2e1". It rejects
            // "1,5", since thousands separators are not allowed.
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
            output.WriteLine("not a number: " + text);
            return false;
        }

        /// <summary>
        /// Prints the object's state: active or not, its position, each component with its public
        /// fields (what the stand-in kept included), then every Text and RawImage shown below it.
        /// </summary>
        static void Show(string path, GameObject target, TextWriter output)
        {
            // The first line gives activity, tag and world position. The second adds global state
            // the scripts change: game time to two decimals, time scale, and the cursor's lock and
            // visibility.
            output.WriteLine(path + (target.activeInHierarchy ? " active" : " inactive") + " tag " + target.tag
                + " at " + target.transform.position);
            output.WriteLine("  (time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s, timeScale " + Time.timeScale
                + ", cursor " + Cursor.lockState + (Cursor.visible ? " visible)" : " hidden)"));
            foreach (Component component in target.GetComponents<Component>())
            {
                // The transform is skipped because its position is already on the first line.
                if (component is Transform) continue;
                StringBuilder line = new StringBuilder("  " + component.GetType().Name);
                // enabled is printed here once, which is why the property loop below leaves out
                // properties declared on Behaviour.
                if (component is Behaviour behaviour) line.Append(" enabled=" + behaviour.enabled);
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    line.Append(" " + field.Name + "=" + Format(field.GetValue(component)));
                }
                // the stand-in's own state kept in properties (isPlaying, enabled of renderers and colliders...)
                foreach (PropertyInfo property in component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type owner = property.DeclaringType;
                    // Only properties declared by types in Component's own assembly are kept, so
                    // properties declared by script classes are left out. Those declared on
                    // Component, Behaviour or Object are dropped. Indexers are dropped because
                    // GetValue would need an index, and properties whose type is nested are
                    // skipped too.
                    if (owner.Assembly != typeof(Component).Assembly || owner == typeof(Component) || owner == typeof(Behaviour)
                        || owner == typeof(UnityEngine.Object) || property.GetIndexParameters().Length > 0 || property.PropertyType.IsNested) continue;
                    line.Append(" " + property.Name + "=" + Format(property.GetValue(component)));
                }
                output.WriteLine(line);
            }
            // Only the children are searched for Text and RawImage, not the target itself; each
            // child's name starts its relative path.
            foreach (Transform child in target.transform)
            {
                ShowShown(child, child.name, output);
            }
        }

        static void ShowShown(Transform t, string path, TextWriter output)
        {
            // Each node prints its own Text and RawImage before recursing. For example, "show
            // HUD/score_counter" prints a label such as "roll0/valA text 7".
            Text text = t.GetComponent<Text>();
            if (text != null) output.WriteLine("  " + path + " text " + text.text);
            RawImage image = t.GetComponent<RawImage>();
            if (image != null) output.WriteLine("  " + path + " texture " + Format(image.texture));
            foreach (Transform child in t)
            {
                ShowShown(child, path + "/" + child.name, output);
            }
        }

        static string Format(object value)
        {
            // Engine objects are tested first and compared with their own equality operator. One
            // that compares equal to null prints null; any other prints only its name.
            if (value is UnityEngine.Object unityObject) return unityObject == null ? "null" : unityObject.name;
            if (value == null) return "null";
            // Strings are caught before the IEnumerable test below, which would otherwise print
            // them as a list of characters.
            if (value is string) return "\"" + value + "\"";
            // Dictionaries come before plain enumerables, since they are enumerable too. A map of
            // a to 1 prints as {a:1}.
            if (value is IDictionary dictionary)
            {
                StringBuilder pairs = new StringBuilder();
                foreach (DictionaryEntry entry in dictionary) pairs.Append((pairs.Length > 0 ? ", " : "") + entry.Key + ":" + Format(entry.Value));
                return "{" + pairs + "}";
            }
            // Lists and arrays print as [x, y]. Each item goes back through Format, so nested
            // lists and engine objects inside them print the same way.
            if (value is IEnumerable items)
            {
                StringBuilder list = new StringBuilder();
                foreach (object item in items) list.Append((list.Length > 0 ? ", " : "") + Format(item));
                return "[" + list + "]";
            }
            // Everything else uses invariant formatting, so a float prints as 0.5, never 0,5.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
