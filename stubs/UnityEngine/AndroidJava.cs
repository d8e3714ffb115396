// Stand-in for Unity's Java bridge: AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaRunnable and
// AndroidJavaException. A Java class is a C# stand-in class marked [JavaClass("java.class.Name")] in a loaded assembly
// (stubs/Android); constructors, calls and fields reach its members by name and argument types. Java objects come
// back wrapped as AndroidJavaObject; proxies and runnables pass through as themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>Stand-in only: names the Java class that a stand-in class plays.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public readonly string name;
        public JavaClassAttribute(string name) { this.name = name; }
    }

    public delegate void AndroidJavaRunnable();

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>();
        const BindingFlags Any = BindingFlags.Public | BindingFlags.FlattenHierarchy;

        readonly Type _type;

        /// <summary>Stand-in only: the Java object (an instance of a stand-in class); null for a class.</summary>
        public readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            _type = FindClass(className);
            instance = Run(_type.GetConstructors(), className, null, args);
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            _type = type;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args) { Method(methodName, BindingFlags.Instance, args, false); }
        public T Call<T>(string methodName, params object[] args) { return Cast<T>(Method(methodName, BindingFlags.Instance, args, true)); }
        public void CallStatic(string methodName, params object[] args) { Method(methodName, BindingFlags.Static, args, false); }
        public T CallStatic<T>(string methodName, params object[] args) { return Cast<T>(Method(methodName, BindingFlags.Static, args, true)); }
        public T Get<T>(string fieldName) { return Cast<T>(Field(fieldName, BindingFlags.Instance).GetValue(instance)); }
        public T GetStatic<T>(string fieldName) { return Cast<T>(Field(fieldName, BindingFlags.Static).GetValue(null)); }

        object Method(string name, BindingFlags flags, object[] args, bool returns)
        {
            var methods = _type.GetMethods(Any | flags).Where(m => m.Name == name && (!returns || m.ReturnType != typeof(void)));
            return Run(methods.ToArray(), name, flags == BindingFlags.Instance ? instance : null, args);
        }

        FieldInfo Field(string name, BindingFlags flags)
        {
            var f = _type.GetField(name, Any | flags);
            if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + name + " in " + _type.Name);
            return f;
        }

        object Run(MethodBase[] candidates, string name, object target, object[] args)
        {
            args = (args ?? new object[0]).Select(Unwrap).ToArray();
            var m = candidates.FirstOrDefault(c => Fits(c.GetParameters(), args));
            if (m == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + name + "(" +
                    string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) + ") in " + _type.Name);
            }
            try
            {
                return m is ConstructorInfo ? ((ConstructorInfo)m).Invoke(args) : m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                var t = ps[i].ParameterType;
                if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i])) return false;
            }
            return true;
        }

        static object Unwrap(object arg)
        {
            var obj = arg as AndroidJavaObject;
            return obj != null ? obj.instance : arg;
        }

        static T Cast<T>(object value) { return (T)ToCSharp(value, typeof(T)); }

        /// <summary>A Java value as C# receives it: Java objects (and arrays of them) wrapped.</summary>
        internal static object ToCSharp(object value, Type type)
        {
            if (type == typeof(AndroidJavaObject)) return Wrap(value);
            if (type == typeof(AndroidJavaObject[]) && value != null) return ((Array)value).Cast<object>().Select(Wrap).ToArray();
            return value;
        }

        internal static AndroidJavaObject Wrap(object value)
        {
            return value == null ? null : value as AndroidJavaObject ?? new AndroidJavaObject(value.GetType(), value);
        }

        /// <summary>The stand-in class of that Java name, from the loaded assemblies and the stubs' Android assembly.</summary>
        internal static Type FindClass(string className)
        {
            Type type;
            if (s_classes.TryGetValue(className, out type)) return type;
            try { Assembly.Load("Android"); } catch (System.IO.IOException) { }
            var bridge = typeof(JavaClassAttribute).Assembly.GetName().Name;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == bridge));
            foreach (var t in assemblies.SelectMany(a => a.GetTypes()))
            {
                var attr = t.GetCustomAttribute<JavaClassAttribute>();
                if (attr != null) s_classes[attr.name] = t;
            }
            if (!s_classes.TryGetValue(className, out type)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return type;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }

    /// <summary>A C# object that the Java side calls through a Java interface, by method name.</summary>
    public class AndroidJavaProxy
    {
        /// <summary>
        /// This is a plain string here. In Unity this field is an AndroidJavaClass, and the proxy
        /// also has a constructor that takes an AndroidJavaClass.
        /// </summary>
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Called by the Java side: runs the proxy's method of that name; Java objects arrive as AndroidJavaObject.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            // Unity's AndroidJavaProxy also defines equals, hashCode and toString for calls from
            // the Java side. This stub has none of them, so a call to any of those names throws
            // here.
            if (m == null) throw new AndroidJavaException("No such proxy method: " + GetType() + "." + methodName + " of " + javaInterface);
            var ps = m.GetParameters();
            var callArgs = args.Select((a, i) => AndroidJavaObject.ToCSharp(a, ps[i].ParameterType)).ToArray();
            try
            {
                return AndroidJavaObject.Wrap(m.Invoke(this, callArgs));
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
