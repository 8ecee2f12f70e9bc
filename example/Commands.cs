// The example's commands (see the README): each line drives the stand-in engine as a player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenveTec;

namespace Example
{
    public static class Commands
    {
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static void Run(string line)
        {
            string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            Console.WriteLine("> " + line.Trim());
            try { Do(w); }
            catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
        }

        static void Do(string[] w)
        {
            switch (w[0])
            {
                case "load":
                    if (int.TryParse(w[1], out int index)) SceneManager.LoadScene(index);
                    else SceneManager.LoadScene(w[1]);
                    Host.Frame();
                    break;
                case "wait": Host.Run(Number(w[1])); break;
                case "click":
                    Host.Mouse(Find(w[1]), "OnMouseDown");
                    Host.Frame();
                    Host.Mouse(Find(w[1]), "OnMouseUp");
                    Host.Frame();
                    break;
                case "down": Host.Mouse(Find(w[1]), "OnMouseDown"); Host.Frame(); break;
                case "up": Host.Mouse(Find(w[1]), "OnMouseUp"); Host.Frame(); break;
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); break;
                case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2])); break;
                case "key":
                case "hold":
                    KeyCode key = Enum.Parse<KeyCode>(w[1], true);
                    Input.SetKey(key, true);
                    Host.Frame();
                    if (w[0] == "hold") Host.Run(Number(w[2]) - Time.deltaTime);
                    Input.SetKey(key, false);
                    Host.Frame();
                    break;
                case "touch": Host.Touch(Find(w[1]), Find(w[2])); Host.Frame(); break;
                case "press": Press(Find(w[1])); Host.Frame(); break;
                case "send": Send(w[1], w[2], w.Skip(3).ToArray()); Host.Frame(); break;
                case "show": Show(w.Length > 1 ? w[1] : null); break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }

        static GameObject Find(string name)
        {
            GameObject go = Host.Find(name);
            return go != null && go.activeInHierarchy ? go : throw new ArgumentException("no active object " + name);
        }

        static void Press(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable) button.onClick.Invoke();
                else Console.WriteLine(target.name + " is not interactable");
            }
            else target.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
        }

        /// <summary>Calls METHOD of NAME's components or object, or a static METHOD of the class NAME.</summary>
        static void Send(string name, string method, string[] args)
        {
            GameObject go = Host.Find(name);
            IEnumerable<object> targets = go == null ? new object[] { null } : go.GetComponents<Component>().Append<object>(go);
            foreach (object target in targets)
            {
                Type type = target?.GetType() ?? typeof(Reg).Assembly.GetTypes().First(t => t.Name == name);
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == method))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional)) continue;
                    object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                    object result = m.Invoke(m.IsStatic ? null : target, values);
                    if (m.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
                    return;
                }
            }
            throw new ArgumentException("no method " + method + " on " + name);
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(Sprite)) return Resources.Load<Sprite>(s);
            if (t == typeof(AudioClip)) return Resources.Load<AudioClip>(s);
            if (t == typeof(GameObject)) return Find(s);
            if (t == typeof(BannerData))
                return (BannerData.FeaturedBanners ?? new BannerData[0]).Concat(BannerData.SmallBanners ?? new BannerData[0]).First(b => b.bundleID == s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        public static void Show(string name)
        {
            if (name == null)
            {
                Console.WriteLine("scene=" + SceneManager.GetActiveScene().name + " money=" + Reg.money + " eggSets=" + string.Join(",", Reg.unlockedEggSet)
                    + " machines=" + string.Join(",", Reg.unlockedMachine) + " mazes=" + string.Join(",", Reg.unlockedMaze)
                    + " items=" + string.Join(",", ItemManager.unlockedItem.Skip(1)) + " currentEggSet=" + Reg.currentEggSet
                    + " currentMachine=" + Reg.currentMachine + " currentMaze=" + Reg.currentMaze + " currentBall=" + Reg.currentBall
                    + " tutorial=" + Reg.tutorialIsRunning);
                foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy)) Console.WriteLine(Describe(g));
            }
            else
            {
                GameObject target = Find(name);
                foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy && Within(g.transform, target.transform))) Console.WriteLine(Describe(g));
            }
        }

        static bool Within(Transform t, Transform root) => t == root || (t.parent != null && Within(t.parent, root));

        public static string Describe(GameObject g)
        {
            Transform t = g.transform;
            string s = g.name + " pos=" + t.position + " scale=" + t.localScale + " rot=" + t.eulerAngles.z.ToString("0.##", CultureInfo.InvariantCulture);
            SpriteRenderer r = g.GetComponent<SpriteRenderer>();
            if (r != null) s += " sprite=" + r.sprite?.name + " color=" + r.color;
            Graphic ui = g.GetComponent<Graphic>();
            if (ui != null && !ui.enabled) s += " hidden";
            if (ui is Image image) s += " sprite=" + image.sprite?.name + " color=" + image.color;
            if (ui is Text text) s += " text=\"" + text.text + "\" color=" + text.color;
            if (ui is RawImage raw) s += " texture=" + raw.texture?.name;
            if (t is RectTransform rt && rt.sizeDelta != Vector2.zero) s += " size=" + rt.sizeDelta;
            Rigidbody2D body = g.GetComponent<Rigidbody2D>();
            if (body != null) s += " body=" + body.bodyType + " velocity=" + body.velocity;
            Button button = g.GetComponent<Button>();
            if (button != null && !button.interactable) s += " not-interactable";
            return s;
        }
    }
}
