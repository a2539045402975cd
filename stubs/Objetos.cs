// Stand-in of the Unity engine, written for this project from what its scripts call: the scene's
// objects and components, and the frame loop (Motor) that the host program and the tests run.
// It is not the engine; it does only what the scripts in src/ rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public class Object
    {
        public string name;

        internal virtual bool destruido => false;

        static bool nulo(Object o) => ReferenceEquals(o, null) || o.destruido;

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b) => nulo(a) ? nulo(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the object and its children into the scene, each keeping its active flag.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copia = Motor.Clonar(original, null);
            copia.name = original.name + "(Clone)";
            return copia;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Motor.porDestruir.Add(obj);
        }

        /// <summary>
        /// Components of type T on objects active in the hierarchy, in the order they were created.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode modo) where T : Object
        {
            return Motor.componentes.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool activo = true;
        internal bool eliminado;

        public GameObject(string name)
        {
            this.name = name;
            Motor.objetos.Add(this);
            transform = AddComponent<Transform>();
        }

        internal override bool destruido => eliminado;

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => activo;

        public bool activeInHierarchy => activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activo = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Null List fields of the new component start as empty lists, as the serializer leaves them.
        /// </summary>
        public Component AddComponent(Type tipo)
        {
            Component c = (Component)Activator.CreateInstance(tipo);
            c.gameObject = this;
            foreach (FieldInfo campo in Motor.Campos(tipo))
            {
                if (campo.FieldType.IsGenericType && campo.FieldType.GetGenericTypeDefinition() == typeof(List<>) && campo.GetValue(c) == null)
                {
                    campo.SetValue(c, Activator.CreateInstance(campo.FieldType));
                }
            }
            componentes.Add(c);
            Motor.componentes.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return componentes.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return componentes.OfType<T>().ToArray();
        }

        /// <summary>
        /// The object at a path of names from a root, when it is active in the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] nombres = name.Split('/');
            Transform t = Motor.objetos.FirstOrDefault(o => o.transform.parent == null && o.name == nombres[0])?.transform;
            foreach (string nombre in nombres.Skip(1))
            {
                t = t?.Find(nombre);
            }
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
    }

    public class Component : Object
    {
        internal bool iniciado;

        public GameObject gameObject { get; internal set; }

        internal override bool destruido => gameObject.destruido;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Motor.Seguir(routine);
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float segundos;

        public WaitForSeconds(float seconds)
        {
            segundos = seconds;
        }
    }

    /// <summary>
    /// The engine's part: one call of Fotograma runs one frame; Vaciar empties the scene.
    /// </summary>
    public static class Motor
    {
        public const double paso = 0.02;

        public static double tiempo { get; private set; }

        internal static List<GameObject> objetos = new List<GameObject>();
        internal static List<Component> componentes = new List<Component>();
        internal static List<GameObject> porDestruir = new List<GameObject>();
        static List<(double, IEnumerator)> rutinas = new List<(double, IEnumerator)>();

        public static void Vaciar()
        {
            objetos.Clear();
            componentes.Clear();
            porDestruir.Clear();
            rutinas.Clear();
            tiempo = 0;
            Input.Vaciar();
            Cursor.textura = null;
            GUI.textos = null;
            Application.terminada = false;
        }

        /// <summary>
        /// Start, FixedUpdate, OnMouseDown of what the mouse hits when the left button went down,
        /// Update, due coroutines, OnGUI, then the frame's destroys; game time moves on by one step.
        /// </summary>
        public static void Fotograma()
        {
            Enviar("Start", false);
            Enviar("FixedUpdate", true);
            if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                foreach (MonoBehaviour b in hit.transform.gameObject.GetComponents<MonoBehaviour>())
                {
                    Llamar(b, "OnMouseDown");
                }
            }
            Enviar("Update", true);
            foreach ((double, IEnumerator) rutina in rutinas.Where(r => r.Item1 <= tiempo + 1e-4).ToList())
            {
                rutinas.Remove(rutina);
                Seguir(rutina.Item2);
            }
            GUI.textos = null;
            Enviar("OnGUI", true);
            while (porDestruir.Count > 0)
            {
                GameObject obj = porDestruir[0];
                porDestruir.RemoveAt(0);
                if (!obj.eliminado)
                {
                    Eliminar(obj);
                }
            }
            Input.Pasar();
            tiempo += paso;
        }

        static void Enviar(string mensaje, bool iniciados)
        {
            foreach (MonoBehaviour b in componentes.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled && b.gameObject.activeInHierarchy && b.iniciado == iniciados)
                {
                    b.iniciado = true;
                    Llamar(b, mensaje);
                }
            }
        }

        static void Eliminar(GameObject obj)
        {
            foreach (Transform hijo in obj.transform.hijos.ToList())
            {
                Eliminar(hijo.gameObject);
            }
            foreach (MonoBehaviour b in obj.GetComponents<MonoBehaviour>())
            {
                Llamar(b, "OnDestroy");
            }
            obj.eliminado = true;
            obj.transform.parent = null;
            objetos.Remove(obj);
            componentes.RemoveAll(c => c.gameObject == obj);
        }

        /// <summary>
        /// Calls a script's message, private or not; as the engine does, an exception is logged and the
        /// frame goes on.
        /// </summary>
        static void Llamar(MonoBehaviour b, string mensaje)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(mensaje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(b, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.Error.WriteLine(e.InnerException);
                    }
                    return;
                }
            }
        }

        internal static void Seguir(IEnumerator rutina)
        {
            try
            {
                if (rutina.MoveNext())
                {
                    rutinas.Add((tiempo + ((rutina.Current as WaitForSeconds)?.segundos ?? 0), rutina));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Instance fields of a component's own type and its bases below Component.
        /// </summary>
        internal static IEnumerable<FieldInfo> Campos(Type tipo)
        {
            for (Type t = tipo; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo campo in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return campo;
                }
            }
        }

        /// <summary>
        /// Each component becomes a new instance with its fields copied; lists and materials are
        /// copied into new ones, as the serializer clones them.
        /// </summary>
        internal static GameObject Clonar(GameObject original, Transform padre)
        {
            GameObject copia = new GameObject(original.name);
            copia.activo = original.activo;
            copia.transform.parent = padre;
            copia.transform.position = original.transform.position;
            copia.transform.rotation = original.transform.rotation;
            copia.transform.localScale = original.transform.localScale;
            foreach (Component c in original.componentes.Where(c => !(c is Transform)))
            {
                Component nuevo = copia.AddComponent(c.GetType());
                foreach (FieldInfo campo in Campos(c.GetType()))
                {
                    object valor = campo.GetValue(c);
                    if (valor is Material material)
                    {
                        valor = new Material { color = material.color };
                    }
                    else if (valor is IList && campo.FieldType.IsGenericType)
                    {
                        valor = Activator.CreateInstance(campo.FieldType, valor);
                    }
                    campo.SetValue(nuevo, valor);
                }
            }
            foreach (Transform hijo in original.transform.hijos)
            {
                Clonar(hijo.gameObject, copia.transform);
            }
            return copia;
        }
    }
}
