/*
 * Process-wide factory that keeps at most one locator module per LocatorClass. getLocatorModule
 * returns the cached module when one exists. Otherwise it builds a passive, BLE or NetGPS module
 * bound to the given master and caches it. Because of this, the master passed on a later call for
 * an already cached class is ignored. Unrecognised classes throw UnsupportedOperationException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Object = Java.Lang.Object;

namespace LabsFollowXamarin.Locators {

    public class LocModFactory {
        IDictionary<LocatorClass, LocatorModule> instances;

        /// <summary>
        /// Created eagerly when the class is first used; getInstance always returns this same
        /// object.
        /// </summary>
        private static LocModFactory lmfInstance = new LocModFactory();

        public static LocModFactory getInstance() {
            return lmfInstance;
        }

        /// <summary>
        /// Private, so callers can only reach the factory through getInstance.
        /// </summary>
        private LocModFactory() {
            instances = new ConcurrentDictionary<LocatorClass, LocatorModule>();
        }

        public AbstractLocatorModule getLocatorModule(LocatorClass lclass, Locator master) {
            LocatorModule lm;
            if (instances.ContainsKey(lclass)) {
                instances.TryGetValue(lclass, out lm);
                return lm;
            }
            switch (lclass) {
                case LocatorClass.PASSIVE:
                    lm = new PassiveLocatorModule(master);
                break;
                case LocatorClass.BLE:
                    lm = new BLELocatorModule(master);
                break;
                case LocatorClass.NETGPS:
                    lm = new NetGPSLocatorModule(master);
                break;
                default:
                throw new Java.Lang.UnsupportedOperationException();
            }
            instances.Add(lclass, lm);
            return lm;
        }

        public enum LocatorClass {
            PASSIVE,
            NETGPS,
            BLE
        }
    }

}
