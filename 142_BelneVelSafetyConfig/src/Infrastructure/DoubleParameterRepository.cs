/*
 * Hands out a fresh DoubleValueData for a parameter id and its owning data object; nothing is
 * cached, so each call builds a new instance.
 */
using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.Infrastructure
{
    /// <summary />
    internal class DoubleParameterRepository : IDoubleParameterRepository
    {
        /// <summary />
        public IDoubleValueData GetParameterById(ParameterDataObject owner, String id)
        {
            return new DoubleValueData(owner, id);
        }
    }
}
