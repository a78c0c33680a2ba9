/*
 * Lists an enum type's values as name/value pairs, one per entry Enum.GetValues returns; a struct
 * type that is not an enum yields an empty sequence.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Legacy
{
   internal class EnumItem<T>
   {
      public string Name { get; set; }
      public T Value { get; set; }
   }

   internal static class EnumList
   {
      public static IEnumerable<EnumItem<T>> EnumItemOf<T>() where T : struct
      {
         Type enumType = typeof(T);

         if (!enumType.IsEnum)
            yield break;

         foreach (object value in Enum.GetValues(enumType))
         {
            yield return new EnumItem<T> { Name = Enum.GetName(enumType, value), Value = (T)value };
         }
      }
   }

}
