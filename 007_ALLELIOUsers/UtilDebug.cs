/*
 * A process-wide singleton holding debug switches and untyped object references set from
 * elsewhere, plus a reflection walker. FindInGraph collects every object reachable from a root,
 * grouped by runtime type, and visits each object once. For dictionaries it walks keys and values,
 * and for other collections it walks their items. For any other object it reads every instance
 * field declared at each level of the type chain, skipping NonSerialized fields and fields of
 * delegate type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Belmebex.GlobalUtil {

  public class UtilDebug {


    static private UtilDebug _singleInstance;


    public bool ShowDebugData;
    
    public bool DebugMode;
    
    public int TerritorySource;
    
    public object InfluenceAttackCalculator;
    
    public object InfluenceMoveCalculator;
    
    public object InfluenceDistanceCalculator;
    
    public object InfluenceAnalyzer;
    
    public object ResultsCalculator;
    
    public object GSVolAIFOW;
    
    public object Map;
    
    public object GSReal;


    public static UtilDebug GetInstance() {
      // Every call, including the first, sets ShowDebugData back to false.
      if (_singleInstance == null) {
        _singleInstance = new UtilDebug();
      }
      
      _singleInstance.ShowDebugData = false;
      
      return (_singleInstance);
    }


    private UtilDebug() {
      TerritorySource = int.MinValue;
    }
    

    private void Debug_Private() {
      throw (new Exception("test"));
    }


    public void Debug() {
      Debug_Private();      
    }


    /// <summary>
    /// Boxed unmanaged pointers, such as reflection returns for pointer fields, cannot be walked
    /// and are skipped.
    /// </summary>
    private static Type typePointer = typeof(Pointer);


    /// <summary>
    /// Each inner dictionary works as a set of visited objects of one type, with null values.
    /// Objects are keyed by their own Equals and GetHashCode, so two equal but distinct objects
    /// count once.
    /// </summary>
    public static Dictionary<Type, Dictionary<object, object>> FindInGraph(object obj, Type typeToFind) {
      Dictionary<Type, Dictionary<object, object>> dict = new Dictionary<Type, Dictionary<object, object>>();

      FindInGraph(obj, dict, typeToFind);

      return (dict);
    }


    private static void FindInGraph(object obj, Dictionary<Type, Dictionary<object, object>> dict, Type typeToFind) {
      if (obj == null) {
        return;
      }
      
      Type type = obj.GetType();
      
      if (type == typePointer) {
        return;
      }

      if (!dict.ContainsKey(type)) {
        dict.Add(type, new Dictionary<object, object>());
      }
      
      // The visited check ends cycles and shared references.
      if (dict[type].ContainsKey(obj)) {
        return;
      }

      dict[type].Add(obj, null);

      // Dictionaries and collections are walked only through their contents, not their fields.
      if (obj is IDictionary) {
        IDictionary temp = (IDictionary) obj;

        foreach (object key in temp.Keys) {
          FindInGraph(key, dict, typeToFind);
        }

        foreach (object val in temp.Values) {
          FindInGraph(val, dict, typeToFind);
        }

        return;
      }

      if (obj is ICollection) {
        ICollection temp = (ICollection) obj;

        foreach (object val in temp) {
          FindInGraph(val, dict, typeToFind);
        }

        return;
      }

      // DeclaredOnly at each level of the type chain also brings in private fields of base types,
      // each exactly once.
      for (Type t = type; t != null; t = t.BaseType) {
      FieldInfo[] fields = t.GetFields(
        BindingFlags.DeclaredOnly | 
        BindingFlags.Public | 
        BindingFlags.NonPublic | 
        BindingFlags.Instance
      );

      foreach (FieldInfo field in fields) { 
        if ((field.Attributes & FieldAttributes.NotSerialized) != FieldAttributes.NotSerialized) {
          // Fields whose type derives directly from MulticastDelegate, such as delegates and
          // events, are not followed.
          if ((field.FieldType.BaseType == null) || !field.FieldType.BaseType.Equals(typeof(MulticastDelegate))) {
            FindInGraph(field.GetValue(obj), dict, typeToFind);
          }
        }
      }
      }
    }




  }
  
}
