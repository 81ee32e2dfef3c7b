/* Stand-in for the iOS share calls of SocialHelper ("__Internal"): prints the path it is given. */
#include <stdio.h>

void PostImageToTwitter(const char *filePath) { printf("Twitter image posted: %s\n", filePath); fflush(stdout); }
void PostImageToFacebook(const char *filePath) { printf("Facebook image posted: %s\n", filePath); fflush(stdout); }
