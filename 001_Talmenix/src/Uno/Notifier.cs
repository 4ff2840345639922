// * 通知管理系统

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Talmenix.Uno
{
    /// <summary>
    /// 通知管理器
    ///
    /// 方法：
    /// Watch(key, Handler)	    添加一个监听，事件会传递一个Args
    /// Watch(key, HandlerA)	添加一个监听，事件不带任何参数
    /// Unwatch(key, Handler)	移除一个监听
    /// Unwatch(key, HandlerA)	移除一个监听
    /// Send(key, sender, data)	发送一个此key的事件
    /// Purge()					清空监听
    /// </summary>
    public class Notifier
    {
        /// <summary>
        /// Maps each event key to its watchers; a key is removed as soon as its list empties, so a
        /// missing key means no watchers.
        /// </summary>
        private Dictionary<string, List<Item>> itemsDict = new Dictionary<string, List<Item>>();

        public class Item
        {
            public object handler;
            public bool autoRemove;
        }

        public class Args
        {
            public string key;
            public object sender;
            public object data;
        }

        /// <summary>
        /// 添加监听，如果已存在则替换autoRemove修饰符
        /// </summary>
        /// <param name="key">事件标识</param>
        /// <param name="handler">不带参数的回调</param>
        /// <param name="autoRemove">是否默认移除</param>
        public void Watch(string key, Action handler, bool autoRemove = false)
        {
            InternalWatch(key, handler, autoRemove);
        }

        /// <summary>
        /// 添加监听，如果已存在则替换autoRemove修饰符
        /// </summary>
        /// <param name="key">事件标识</param>
        /// <param name="handler">带一个参数的回调</param>
        /// <param name="autoRemove">是否默认移除</param>
        public void Watch(string key, Action<Args> handler, bool autoRemove = false)
        {
            InternalWatch(key, handler, autoRemove);
        }

        private void InternalWatch(string key, object handler, bool autoRemove = false)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            List<Item> items = GetListByKey(key, true);
            // Matching uses delegate Equals, as Unwatch does, so a new delegate for the same target
            // and method counts as the same watcher.
            Item item = items.FirstOrDefault(i => i.handler.Equals(handler));
            if (item != null) // 已存在此监听，只更新autoRemove
            {
                item.autoRemove = autoRemove;
                return;
            }
            item = new Item() { autoRemove = autoRemove, handler = handler };
            items.Add(item);
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        /// <param name="key">事件标识</param>
        /// <param name="handler">回调</param>
        public void Unwatch(string key, Action handler)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            // As in Watch, removal uses delegate Equals, so an equal delegate built from the same
            // target and method also matches. A key with no list gets an empty list created and
            // left in the dictionary.
            GetListByKey(key).RemoveAll((i) => { return i.handler.Equals(handler); });
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        /// <param name="key">事件标识</param>
        /// <param name="handler">回调</param>
        public void Unwatch(string key, Action<Args> handler)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            // Same as the other overload: Equals-based match, and an unknown key leaves an empty
            // list registered.
            GetListByKey(key).RemoveAll((i) => { return i.handler.Equals(handler); });
        }

        /// <summary>
        /// 发送通知
        /// </summary>
        /// <param name="key">事件标识</param>
        /// <param name="sender">发送者/比如this</param>
        /// <param name="data">负载数据</param>
        public void Send(string key, object sender, object data = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            // 实际的回调函数接受一个经过包装的对象而不是直接把两个参数传进去
            // 优点是更有封装性/可扩展性
            Args args = new Args() { key = key, sender = sender, data = data };
            List<Item> items = GetListByKey(key, false);
            if (items != null)
            {
                // Walks backwards over a copy, so a watcher unwatched during dispatch (by itself or
                // another) shifts nothing still to be visited. A watcher added during dispatch is
                // not called in this pass.
                Item[] list = items.ToArray();
                int index = list.Length;
                while (index-- > 0)
                {
                    Item item = list[index];
                    if (!items.Contains(item)) continue; // unwatched by an earlier handler
                    if (item.handler != null)
                    {
                        if (item.handler is Action)
                        {
                            (item.handler as Action)();
                        }
                        else if (item.handler is Action<Args>)
                        {
                            (item.handler as Action<Args>)(args);
                        }
                        else
                        {
                            //非泛型调用
                            MethodInfo invokeInfo = item.handler.GetType().GetMethod("Invoke");
                            ParameterInfo[] parameterInfos = invokeInfo.GetParameters();

                            object[] param = null;

                            //只有一个参数时传递默认的Args
                            if (parameterInfos.Length == 1)
                            {
                                param = new object[] { args };
                            }

                            invokeInfo.Invoke(item.handler, param);
                        }
                    }
                    // autoRemove items are dropped after their first call, making them one-shot
                    // watchers.
                    if (item.autoRemove)
                    {
                        items.Remove(item);
                    }
                }
                // An emptied list goes back to the small pool so the next new key can reuse it
                // instead of allocating.
                if (items.Count == 0) // 没有监听者了
                {
                    itemsDict.Remove(key);
                    Pool(items); // 回收
                }
            }
        }

        /// <summary>
        /// 清空监听
        /// </summary>
        public void Purge()
        {
            // Replaces the dictionary without touching the list pool, so pooled lists survive a
            // purge.
            itemsDict = new Dictionary<string, List<Item>>();
        }

        private List<Item> GetListByKey(string key, bool createIfNotExist = true)
        {
            if (itemsDict.ContainsKey(key))
            {
                return itemsDict[key];
            }
            if (createIfNotExist)
            {
                List<Item> items = UnPool() ?? new List<Item>(); //优先复用池子里的list
                itemsDict.Add(key, items);
                return items;
            }
            return null;
        }

        /// <summary>
        /// Holds at most three spare lists; Pool silently drops a list when all slots are taken.
        /// </summary>
        private List<Item>[] listPool = new List<Item>[3];

        private void Pool(List<Item> list)
        {
            for (int i = 0; i < listPool.Length; ++i)
            {
                if (listPool[i] == null)
                {
                    listPool[i] = list;
                    break;
                }
            }
        }

        //池子为空时返回null
        private List<Item> UnPool()
        {
            for (int i = 0; i < listPool.Length; ++i)
            {
                if (listPool[i] != null)
                {
                    List<Item> temp = listPool[i];
                    listPool[i] = null;
                    return temp;
                }
            }
            return null;
        }
    }
}
