/*
 * Extension helpers for UI code. GetEnumDescription maps an enum value to its Description
 * attribute text, passed through Lang.Trans, and the overload that takes a default falls back to
 * it when that text is empty. Count2 counts the items that match a predicate.
 */
using Adventure.Client.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Adventure.Client.Utils
{
    public static class UIUtils
    {
        /// <summary>
        /// 读取对象的枚举描述
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescription(this object value)
        {
            // A null value throws here, since GetType is called on it.
            Type type = value.GetType();
            // Non-enum values return a marker text rather than an empty string, and nothing is
            // logged.
            if (!type.IsEnum) return "not enum " + value.ToString();

            // GetName returns null for a value with no named member, such as an undefined number
            // cast to the enum.
            string val = Enum.GetName(type, value);

            if (string.IsNullOrEmpty(val))
            {
                DogSE.Library.Log.Logs.Error("not find enum value. enum={0} value={1}", type.Name, value.ToString());
                return string.Empty;
            }

            var field = type.GetField(val);
            Attribute FieldDescriptionAttr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            if (FieldDescriptionAttr != null)
            {
                return DogSE.Library.Util.Lang.Trans(((DescriptionAttribute)FieldDescriptionAttr).Description);
            }

            DogSE.Library.Log.Logs.Error("not find enum description.enum={0} value={1}", type.Name, value.ToString());
            return string.Empty;
        }

        /// <summary>
        /// 读取对象的枚举描述
        /// </summary>
        public static string GetEnumDescription(this object value, string defaultDescription)
        {
            // A missing description logs twice, once inside the call and once here. A non-enum
            // value never reaches the default, since its marker text is not empty.
            string description = value.GetEnumDescription();
            if (string.IsNullOrEmpty(description))
            {
                DogSE.Library.Log.Logs.Error(string.Format("Get type:{0} value:{1}  not find description", value.GetType().Name, value));
                return defaultDescription;
            }

            return description;
        }

        /// <summary>
        /// 满足func的的数量
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="qs"></param>
        /// <param name="fun"></param>
        /// <returns></returns>
        public static int Count2<T>(this IEnumerable<T> qs, Func<T, bool> fun)
        {
            int num = 0;
            // Walks the sequence once; an empty sequence gives 0.
            foreach (T i in qs)
            {
                if (fun(i))
                {
                    num++;
                }
            }

            return num;

        }
    }
}
