/*
 * Forwards pocket calls to PocketService. ReadUserPocket returns the current user's entries, or
 * null when there are none, and AddRemovePocket posts the given entry and returns the response
 * text.
 */
using SignUpCourses.Models.Pocket;
using SignUpCourses.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SignUpCourses.ServiceManager
{
    public class PocketServiceManager
    {
        public static async Task<List<PocketModel>> ReadUserPocket()
        {
            var lstPocket = await PocketService.ReadUserPocket();

            return lstPocket;
        }

        public static async Task<string> AddRemovePocket(PocketModel Pocket)
        {
            var response = await PocketService.AddRemovePocket(Pocket);

            return response;
        }

    }
}
