/*
 * Counts how many items pass the check and removes every failing item from the caller's list in
 * place, so the list passed in is changed.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
    public class CanOperateInfo<T>
    {
        public int CanOperate;
        public int CannotOperate;

        public CanOperateInfo(List<T> items, Predicate<T> check)
        {
            CanOperate = 0;
            List<T> itemsToRemove = new List<T>();
            foreach (T item in items)
            {
                bool op = check(item);
                if (op)
                    CanOperate++;
                else
                    itemsToRemove.Add(item);
            }
            CannotOperate = items.Count - CanOperate;

            // Removal waits until the loop ends because changing a list while enumerating it
            // throws.
            foreach (T item in itemsToRemove)
                items.Remove(item);
        }
    }

}
