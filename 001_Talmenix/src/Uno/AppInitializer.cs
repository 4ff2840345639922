using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// A start-up step, found and run by AppInitializerRunner.
    /// </summary>
    public interface IAppInitializer
    {
        void Initialize();
    }

    /// <summary>
    /// A start-up step that goes on after Initialize returns; later steps wait until Done.
    /// </summary>
    public interface IAppAsyncInitializer
    {
        bool Done { get; }
        void Initialize();
    }

    /// <summary>
    /// Start-up steps run from the lowest order up; unmarked ones have order 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UnoExecutionOrderAttribute : Attribute
    {
        public int Order { get; private set; }

        public UnoExecutionOrderAttribute(int order)
        {
            Order = order;
        }
    }

    public static class AppInitializerRunner
    {
        private static bool _ran;

        /// <summary>
        /// Makes one of every IAppInitializer and IAppAsyncInitializer class in the loaded game
        /// assemblies and runs them in order, once. Steps up to the first unfinished async one run
        /// at once; the rest follow on EasyCoroutine when it is Done. A step that throws is logged
        /// and skipped.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Run()
        {
            if (_ran) return;
            _ran = true;
            // The log back end is made here, on the main thread, where it can register its per-frame drain of the
            // lines that other threads log.
            var logEndPoint = ULog.EndPoint;
            var steps = ReflectionUtil.FindSubClassesInAllAssemblies<IAppInitializer>().Cast<object>()
                .Concat(ReflectionUtil.FindSubClassesInAllAssemblies<IAppAsyncInitializer>())
                .OrderBy(s => s.GetType().GetCustomAttribute<UnoExecutionOrderAttribute>()?.Order ?? 0)
                .ToList();
            var run = RunSteps(steps);
            if (run.MoveNext())
            {
                var host = LazyMonoSingleton<EasyCoroutine>.Ins;
                host.StartCoroutine(run, host);
            }
        }

        private static IEnumerator RunSteps(List<object> steps)
        {
            foreach (var step in steps)
            {
                var asyncStep = step as IAppAsyncInitializer;
                try
                {
                    if (asyncStep != null) asyncStep.Initialize();
                    else ((IAppInitializer)step).Initialize();
                }
                catch (Exception e)
                {
                    ULog.Exception(e);
                    continue;
                }
                while (asyncStep != null && !asyncStep.Done) yield return null;
            }
        }
    }
}
