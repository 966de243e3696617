/*
 * A lazily created singleton whose typed slots are filled by one screen before it starts another,
 * then read by the started screen. The class never clears a slot, so a value stays until it is
 * overwritten. The slots live only in process memory and are lost if the process restarts.
 */
using System;
using System.Collections.Generic;
using BrateFen.Models;
using BrateFen.Models.PRM;
using BrateFen.Models.VMP;

namespace BrateFen.Utils
{
    // Data too big for an Intent's extras, handed from the screen that loads it to the screen it starts.
    public class IntentArgs
    {
        private static IntentArgs _instance;

        public static IntentArgs Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IntentArgs();
                }
                return _instance;
            }
        }

        public List<Flights> Flights { get; set; }

        public VmpPrizesResponse VmpPrizesResponse { get; set; }

        public VmpBenefitsResponse VmpBenefitResponse { get; set; }

        public VMPCreditMovementsResponse VMPCreditMovementsResponse { get; set; }

        public PRMGateAppointmentResponse PRMGateAppointmentResponse { get; set; }

        public PRMRecallRequest PRMRecallRequest { get; set; }

        private IntentArgs()
        {
        }
    }
}
